/*
 * Guards what Makinom loads: DataHandler asks it before reading a project's data. A project whose
 * data was written by a newer major version than this runtime (Maki.VERSION) may hold settings
 * this runtime can't read, so it is refused (the settings then keep their defaults); a project
 * without a version, or of this or an older version, is accepted.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public class SecurityHandler
	{
		public SecurityHandler()
		{
		}

		/// <summary>
		/// Whether the project's data may be loaded. Logs an error when it is refused.
		/// </summary>
		public bool CanLoad(ProjectAsset project)
		{
			if(project == null)
			{
				return false;
			}
			int projectMajor = GetMajor(project.Version);
			int runtimeMajor = GetMajor(Maki.VERSION);
			if(projectMajor > runtimeMajor && runtimeMajor >= 0)
			{
				Debug.LogError("The project's data was saved with version " + project.Version +
					" and can't be loaded by version " + Maki.VERSION + ".");
				return false;
			}
			return true;
		}

		/// <summary>
		/// The major number of a version like "1.17.0", or -1 if there is none.
		/// </summary>
		private static int GetMajor(string version)
		{
			if(!string.IsNullOrEmpty(version))
			{
				string[] parts = version.Trim().Split('.');
				int major;
				if(parts.Length > 0 && int.TryParse(parts[0], out major))
				{
					return major;
				}
			}
			return -1;
		}
	}
}
