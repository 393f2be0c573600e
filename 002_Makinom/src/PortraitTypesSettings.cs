/*
 * Keeps the project's list of portrait types. It loads the stored list and, only if that list is
 * empty, seeds five default types, so real IDs are then set on whichever list is in use.
 */
using UnityEngine;
using System;

namespace Makinom
{
	public class PortraitTypesSettings : BaseListSettings<PortraitType>
	{
		public PortraitTypesSettings(ProjectAsset project)
		{
			LoadProject(project);
			if(data.Length == 0)
			{ data = new [] { new PortraitType("Normal"), new PortraitType("Happy"), new PortraitType("Sad"), new PortraitType("Angry"), new PortraitType("Baffled") }; }
			SetRealIDs(data);
		}
		
		public override PortraitType CreateNew(string name) {return new PortraitType(name);}
		
		public override string Filename { get {return "portraitTypes";} }
		
		public override object Type { get {return DataType.PortraitType;} }
	}
}
