// Stand-in for Unity's Scene and LoadSceneMode (UnityEngine.SceneManagement): a handle to a scene the host registered, written from the project's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		private int m_Handle;

		internal Scene(int handle)
		{
			this.m_Handle = handle;
		}

		public int handle
		{
			get { return this.m_Handle; }
		}

		private SceneManager.SceneData Data
		{
			get { return SceneManager.GetData(this.m_Handle); }
		}

		public string name
		{
			get
			{
				SceneManager.SceneData data = this.Data;
				return data != null ? data.name : null;
			}
		}

		public string path
		{
			get
			{
				SceneManager.SceneData data = this.Data;
				return data != null ? data.path : "";
			}
		}

		public int buildIndex
		{
			get
			{
				SceneManager.SceneData data = this.Data;
				return data != null ? data.buildIndex : -1;
			}
		}

		public bool isLoaded
		{
			get
			{
				SceneManager.SceneData data = this.Data;
				return data != null && data.isLoaded;
			}
		}

		public int rootCount
		{
			get { return this.IsValid() ? CoreRuntime.GetRoots(this.m_Handle).Count : 0; }
		}

		public bool IsValid()
		{
			return this.Data != null;
		}

		public GameObject[] GetRootGameObjects()
		{
			// An invalid scene gives an empty array here, and an emptied list in the overload
			// below, where Unity throws an ArgumentException.
			if(!this.IsValid())
			{
				return new GameObject[0];
			}
			return CoreRuntime.GetRoots(this.m_Handle).ToArray();
		}

		public void GetRootGameObjects(List<GameObject> rootGameObjects)
		{
			rootGameObjects.Clear();
			if(this.IsValid())
			{
				rootGameObjects.AddRange(CoreRuntime.GetRoots(this.m_Handle));
			}
		}

		public override int GetHashCode()
		{
			return this.m_Handle;
		}

		public override bool Equals(object other)
		{
			return other is Scene && ((Scene)other).m_Handle == this.m_Handle;
		}

		public static bool operator ==(Scene lhs, Scene rhs)
		{
			return lhs.m_Handle == rhs.m_Handle;
		}

		public static bool operator !=(Scene lhs, Scene rhs)
		{
			return lhs.m_Handle != rhs.m_Handle;
		}
	}
}
