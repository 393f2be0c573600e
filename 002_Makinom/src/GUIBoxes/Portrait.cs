/*
 * A speaker portrait: the image shown in dialogues and, optionally, its own position that
 * overrides the GUI box's portrait position.
 */
using System;
using UnityEngine;

namespace Makinom
{
	[Serializable]
	public class Portrait : BaseData
	{
		[EditorHelp("Image", "The texture displayed as portrait.", "")]
		public AssetSource<Texture> image = new AssetSource<Texture>();

		[EditorHelp("Own Position", "This portrait uses its own position settings.", "")]
		[EditorInfo(separator = true)]
		public bool ownPosition = false;

		[EditorLayout("ownPosition", true, endCheckGroup = true, autoInit = true)]
		public PortraitPosition position;

		public Portrait()
		{
		}

		public Texture Image
		{
			get { return this.image; }
		}
	}
}
