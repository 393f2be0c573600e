// Stand-in for Unity's ISerializationCallbackReceiver (UnityEngine): Instantiate calls OnBeforeSerialize on the original and OnAfterDeserialize on the copy, as Unity's serializer does.
namespace UnityEngine
{
	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();
		void OnAfterDeserialize();
	}
}
