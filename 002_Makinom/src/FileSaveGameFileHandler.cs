/*
 * Stores save games as text files in a folder (by default in Application.persistentDataPath), one
 * file per slot named by the file name, the slot and the file extension.
 */
using System.IO;
using UnityEngine;

namespace Makinom
{
	[EditorSettingInfo("File", "Save games are stored as files.")]
	public class FileSaveGameFileHandler : BaseSaveGameFileHandler
	{
		[EditorHelp("File Extension", "The extension of the save game files, e.g. '.save'.", "")]
		public string fileExtension = ".save";

		[EditorInfo(titleLabel = "Save Folder")]
		public ApplicationPath folder = new ApplicationPath(ApplicationPathType.PersistentDataPath);

		public FileSaveGameFileHandler()
		{
		}

		/// <summary>
		/// The full path of the save game file of the slot index.
		/// </summary>
		public string GetPath(int index)
		{
			return Path.Combine(this.folder.Get(), this.GetFileName(index) + this.fileExtension);
		}

		public override void SaveFile(int index, string data)
		{
			string path = this.GetPath(index);
			string directory = Path.GetDirectoryName(path);
			if(!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
			{
				Directory.CreateDirectory(directory);
			}
			File.WriteAllText(path, data);
		}

		public override string LoadFile(int index)
		{
			string path = this.GetPath(index);
			return File.Exists(path) ? File.ReadAllText(path) : "";
		}

		public override void DeleteFile(int index)
		{
			string path = this.GetPath(index);
			if(File.Exists(path))
			{
				File.Delete(path);
			}
		}

		public override bool FileExists(int index)
		{
			return File.Exists(this.GetPath(index));
		}
	}
}
