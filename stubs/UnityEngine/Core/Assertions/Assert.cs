// Stand-in for Unity's Assert (UnityEngine.Assertions): a failed assertion logs an assert message, as Unity does in development builds.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static void IsTrue(bool condition)
		{
			IsTrue(condition, null);
		}

		public static void IsTrue(bool condition, string message)
		{
			if(!condition)
			{
				Debug.Write(LogType.Assert, "Assertion failed. Value was False" + (message != null ? "\n" + message : ""));
			}
		}
	}
}
