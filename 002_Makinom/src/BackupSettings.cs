/*
 * The settings of the project backups the editor makes (in Maki.BACKUP_PATH) when the project is
 * saved: whether backups are made and how many are kept.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public class BackupSettings : BaseSettings
	{
		[EditorHelp("Create Backups", "A backup of the project is created each time the project is saved.", "")]
		[EditorInfo("Backup Settings", "Define if and how many backups of the project are kept.", "")]
		public bool createBackups = true;

		[EditorHelp("Kept Backups", "The number of backups that are kept.\nThe oldest backup is removed when a new one exceeds this number.", "")]
		[EditorLimit(1, false)]
		[EditorLayout("createBackups", true, endCheckGroup = true)]
		[EditorInfo(endFoldout = true)]
		public int backupCount = 10;

		public BackupSettings(ProjectAsset project)
		{
			this.LoadProject(project);
		}

		public override string Filename
		{
			get { return "backupSettings"; }
		}
	}
}
