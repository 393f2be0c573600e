// Stand-in for Unity's ScreenCapture (UnityEngine): CaptureScreenshot writes a blank (black) PNG of the screen size (times superSize) to the file (a relative name under Application.persistentDataPath) and records the path for the host (EngineHost.CapturedScreenshots).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class ScreenCapture
	{
		internal static readonly List<string> s_Files = new List<string>();

		public static void CaptureScreenshot(string filename)
		{
			CaptureScreenshot(filename, 1);
		}

		public static void CaptureScreenshot(string filename, int superSize)
		{
			if(string.IsNullOrEmpty(filename))
			{
				Debug.LogError("CaptureScreenshot: no file name given.");
				return;
			}
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename);
			int scale = superSize > 1 ? superSize : 1;
			int width = Math.Max(1, Screen.width * scale);
			int height = Math.Max(1, Screen.height * scale);
			try
			{
				string folder = Path.GetDirectoryName(path);
				if(!string.IsNullOrEmpty(folder))
				{
					Directory.CreateDirectory(folder);
				}
				File.WriteAllBytes(path, PngCodec.EncodeSolid(width, height, Color.black));
				s_Files.Add(path);
			}
			catch(Exception ex)
			{
				Debug.LogError("Failed to store screen shot (" + path + "): " + ex.Message);
			}
		}
	}
}
