// Stand-in for Unity's Shader (UnityEngine): a named shader found by name; its properties are the material's main color and texture.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();

		public Shader()
		{
		}

		// the same shader for the same name
		public static Shader Find(string name)
		{
			if(string.IsNullOrEmpty(name))
			{
				return null;
			}
			Shader shader;
			if(!s_Found.TryGetValue(name, out shader) || shader == null)
			{
				shader = new Shader();
				shader.name = name;
				s_Found[name] = shader;
			}
			return shader;
		}

		internal static void ResetFound()
		{
			s_Found.Clear();
		}
	}
}
