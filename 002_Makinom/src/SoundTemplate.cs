using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// A class that holds a sound template.
	/// </summary>
	public class SoundTemplate : BaseIndexData
	{
		[EditorHelp("Name","The name of this template.","")]
		[EditorInfo("Base Settings","Set the name of this sound template.","",expandWidth = true,endFoldout = true)]
		public string name = "";
		[EditorArray(false,"Add Sound","Adds a sound to this sound template.\nA sound assigns an audio clip to a sound type.","","Remove","Removes this sound from the template.","",isCopy = true,isMove = true,foldout = true,foldoutText = new string[]{"Sound","Select the sound type and audio clip that will be used by this sound.",""})]
		public Sound[] sound = new Sound[0];

		/// <summary>
		/// Initializes a new instance of the <see cref="Makinom.SoundTemplate"/> class.
		/// </summary>
		public SoundTemplate()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Makinom.SoundTemplate"/> class.
		/// </summary>
		/// <param name="name">Name of this template.</param>
		public SoundTemplate(string name)
		{
			this.name = name;
		}

		public override string Name
		{
			get
			{
				return name;
			}
		}

		public AudioClip GetClip(int soundTypeID)
		{
			for (int i = 0; i < sound.Length; i++)
			{
				if (sound[i].typeID == soundTypeID)
				{
					return sound[i].audioClip;
				}
			}
			return null;
		}
	}
}
