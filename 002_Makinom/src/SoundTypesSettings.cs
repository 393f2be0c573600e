/*
 * Holds the project's sound types (e.g. footsteps, hits): names under which objects keep their
 * sounds. If the project asset has no saved sound types, a default type is created.
 */
using UnityEngine;

namespace Makinom
{
	public class SoundTypesSettings : BaseListSettings<SoundType>
	{
		public SoundTypesSettings(ProjectAsset project) : base()
		{
			LoadProject(project);
			// No loaded data? Then create a default sound type.
			if(this.data.Length == 0)
			{
				this.data = new SoundType[] { new SoundType("Default") };
			}
			SetRealIDs(this.data);
		}

		public override SoundType CreateNew(string name)
		{
			return new SoundType(name);
		}

		public override string Filename
		{
			get { return "soundTypes"; }
		}

		public override object Type
		{
			get { return DataType.SoundType; }
		}
	}
}
