/*
 * Holds the project's scene object types, whose names SceneObjectsSettings uses to prefix popup
 * entries. If the loaded list is empty it gets one Default Type entry before IDs are assigned.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public class SceneObjectTypesSettings : BaseLanguageSettings<SceneObjectType>
	{
		public SceneObjectTypesSettings(ProjectAsset project)
		{
			LoadProject(project);

			if (0 == data.Length)
			{
				data = new SceneObjectType[] {
					new SceneObjectType("Default Type")
				};
			}

			SetRealIDs(data);
		}

		public override SceneObjectType CreateNew(string name)
		{
			return new SceneObjectType(name);
		}

		public override string Filename
		{
			get { return "sceneObjectTypes"; }
		}

		public override object Type
		{
			get { return DataType.SceneObjectTypesSettings; }
		}
	}
}
