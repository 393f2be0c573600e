/*
 * Decides from a scene name whether pooling is allowed, using a list of scene names as either an
 * include list or an exclude list.
 */
namespace Makinom
{
	public class PoolingSceneCheck : BaseData
	{
		[EditorHelpAttribute("Scene Check Type", "Define how scenes will be checked:\n- Include: Pooling is only allowed in the defined scenes.\n- Exclude: Pooling is not allowed in the defined scenes, but all other scenes.")]
		public InclusionType inclusion = InclusionType.Exclude;
		[EditorHelpAttribute("Scene Name", "Define the name of the scene that will be checked.\nWhen using 'Include', only the defined scenes will use pooling.\nWhen using 'Exclude', the defined scenes wont allow pooling.")]
		[EditorArrayAttribute(false, "Add Scene", "Adds a scene to the list.\nWhen using 'Include', only the defined scenes will use pooling.\nWhen using 'Exclude', the defined scenes wont allow pooling.", "", "Remove", "Removes the scene.", "", isHorizontal = true)]
		public string[] sceneName = new string[0];

		/// <summary>
		/// Names are compared exactly. Include returns true only for a listed name, so an empty
		/// list allows no scene; Exclude returns true unless the name is listed, so an empty list
		/// allows every scene. Any other inclusion value returns false.
		/// </summary>
		public bool Check(string name)
		{
			if(inclusion == InclusionType.Include)
			{
				for(int i = 0; i < sceneName.Length; i++)
				{
					if(sceneName[i] == name)
					{
						return true;
					}
				}
				
				return false;
			}
			else if(InclusionType.Exclude == inclusion)
			{
				for(int i = 0; i < sceneName.Length; i++)
				{
					if(sceneName[i] == name)
					{
						return false;
					}
				}
				
				return true;
			}

			return false;
		}
	}
}
