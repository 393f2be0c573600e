// Stand-in for Unity's Font (UnityEngine): a named font asset; text set in it is measured by the stand-in's plain metrics.
namespace UnityEngine
{
	public sealed class Font : Object
	{
		public Font()
		{
		}

		public Font(string name)
		{
			this.name = name;
		}

		// the size a style with font size 0 uses; 0 here means the stand-in's default size
		public int fontSize
		{
			get { return 0; }
		}
	}
}
