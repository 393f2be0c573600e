/*
 * Stores texts as files in a folder (by default in Application.persistentDataPath), the name being
 * the file name including its extension.
 */
using System.IO;
using UnityEngine;

namespace Makinom
{
	[EditorSettingInfo("File", "The text is stored as a file.")]
	public class FileTextFileHandler : BaseTextFileHandler
	{
		[EditorInfo(titleLabel = "Folder")]
		public ApplicationPath folder = new ApplicationPath(ApplicationPathType.PersistentDataPath);

		public FileTextFileHandler()
		{
		}

		public override void SaveFile(string name, string data)
		{
			string path = Path.Combine(this.folder.Get(), name);
			string directory = Path.GetDirectoryName(path);
			if(!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
			{
				Directory.CreateDirectory(directory);
			}
			File.WriteAllText(path, data);
		}

		public override string LoadFile(string name)
		{
			string path = Path.Combine(this.folder.Get(), name);
			return File.Exists(path) ? File.ReadAllText(path) : "";
		}

		public override string ToString()
		{
			return "File";
		}
	}
}
