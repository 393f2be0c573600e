/*
 * The short host that does Unity's part and no more: it reads a project and a start schematic (data
 * files in the project's own XML form), wakes a GameStarter with them as Unity wakes a scene's
 * component, steps frames (one each 1/60 s of real time, as Unity's frames take time) until the start
 * schematic has ended or a frame limit is reached, and prints the console. Makinom's data decides what happens.
 *
 * usage: MakinomExample [project.xml [start.xml]] (defaults: data/project.xml and data/start.xml
 * next to the program)
 *
 * The project file is one XML root whose child <data name="..."> elements are the project's data
 * blocks, one per settings file name (e.g. "gameSettings"); its optional version attribute is the
 * project's version. The start schematic file is the schematic's data block.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Makinom;
using Makinom.Behaviours;
using UnityEngine;

namespace Makinom.Example
{
	public static class Program
	{
		private const float FRAME = 1.0f / 60.0f;

		private const int MAX_FRAMES = 600;

		public static int Main(string[] args)
		{
			string dataFolder = Path.Combine(AppContext.BaseDirectory, "data");
			string projectPath = args.Length > 0 ? args[0] : Path.Combine(dataFolder, "project.xml");
			string startPath = args.Length > 1 ? args[1] : Path.Combine(dataFolder, "start.xml");

			ProjectAsset project;
			MakinomSchematicAsset start;
			try
			{
				project = LoadProject(projectPath);
				start = LoadSchematic(startPath);
			}
			catch(Exception ex)
			{
				if(ex is IOException || ex is UnauthorizedAccessException || ex is System.Xml.XmlException)
				{
					Console.Error.WriteLine("Can't read the data: " + ex.Message);
					return 2;
				}
				throw;
			}

			// the scene's game starter: created inactive, its fields set, then woken (Awake boots Makinom)
			GameObject gameObject = new GameObject("Game Starter");
			gameObject.SetActive(false);
			GameStarter starter = gameObject.AddComponent<GameStarter>();
			starter.project = project;
			starter.schematicAsset = start;
			starter.startGame = true;
			gameObject.SetActive(true);

			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			for(int frame = 1; frame <= MAX_FRAMES; frame++)
			{
				int wait = (int)(frame * FRAME * 1000 - clock.ElapsedMilliseconds);
				if(wait > 0)
				{
					System.Threading.Thread.Sleep(wait);
				}
				EngineHost.Step(FRAME);
				if(Maki.MachineHandler.Count == 0)
				{
					Console.WriteLine("The start schematic ended after " + frame + " frame(s).");
					return 0;
				}
			}
			Console.WriteLine("Frame limit (" + MAX_FRAMES + ") reached; " +
				Maki.MachineHandler.Count + " machine(s) still running.");
			return 1;
		}

		// one data block per child <data name="..."> of the root, kept in its XML form
		private static ProjectAsset LoadProject(string path)
		{
			XElement root = XDocument.Load(path).Root;
			ProjectAsset project = ScriptableObject.CreateInstance<ProjectAsset>();
			project.name = Path.GetFileNameWithoutExtension(path);
			XAttribute version = root.Attribute("version");
			if(version != null)
			{
				project.Version = version.Value;
			}
			foreach(XElement block in root.Elements("data"))
			{
				XAttribute name = block.Attribute("name");
				if(name != null)
				{
					project.SetData(name.Value, new DataFile(name.Value, block.ToString()));
				}
			}
			return project;
		}

		private static MakinomSchematicAsset LoadSchematic(string path)
		{
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.name = Path.GetFileNameWithoutExtension(path);
			asset.SetData(new DataFile("schematic", File.ReadAllText(path)));
			return asset;
		}
	}
}
