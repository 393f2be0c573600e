/*
 * Holds the project's scene objects and, after loading, adds one default object if the list is
 * empty. It also builds popup names that can be prefixed with each object's type name from the
 * scene object types list.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public class SceneObjectsSettings : BaseLanguageSettings<SceneObject>
	{
		public SceneObjectsSettings(ProjectAsset project)
		{
			LoadProject(project);

			if (0 == data.Length)
			{
				data = new SceneObject[] {
					new SceneObject("Default Object")
				};
			}

			SetRealIDs(data);
		}

		public override SceneObject CreateNew(string name)
		{
			return new SceneObject(name);
		}

		public override string Filename
		{
			get { return "sceneObjects"; }
		}

		public override object Type
		{
			get { return DataType.SceneObjectsSettings; }
		}

        public override string[] GetTypedNames(bool addIndex)
        {
            // With the editor option set and addIndex true, names read Type/index: Name, e.g.
            // Enemy/2: Door; without addIndex only the plain name is used, with no type prefix.
            if (Maki.EditorSettings.popupTypedSceneObject)
            {
                string[] names = new string[data.Length];

                for (int i = 0; i < names.Length; i++)
                {
                    if (addIndex)
                    {
                        names[i] = Maki.SceneObjectTypes.GetName(data[i].typeID) + "/" + i + ": " + data[i].Name;
                    }
                    else
                    {
                        names[i] = data[i].Name;
                    }
                }

                return names;
            }

            // Otherwise the standard list naming is used.
            return GetNames(addIndex);
        }
    }
}
