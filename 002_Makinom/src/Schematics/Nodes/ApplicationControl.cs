/*
 * Schematic nodes that pass straight through to application-level Unity calls: quitting or
 * cancelling a quit, screenshots, opening a URL, calling or evaluating script in the hosting web
 * page, garbage collection, and setting or checking the target frame rate. Each node resolves its
 * schematic values when it runs, makes one call and then continues with next. Two nodes differ:
 * the quit node has no next slot, and the frame rate check picks success or failure.
 */
using UnityEngine;
using System.Text;
using Makinom.Schematics;
using Makinom.Reflection;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Quit Application", "Quits the player application using 'Application.Quit'.\nWarning: The game ends after this node.", "")]
	[NodeInfo("Game/Application")]
	public class QuitApplicationNode: BaseSchematicNode
	{
		public override void Execute (Schematic schematic)
		{
			// Application.Quit is ignored inside the Unity editor, so there the game keeps running
			// after this node.
			Application.Quit();
			// Passing -1 gives the schematic no next node, which matches the zero output slots
			// reported below.
			schematic.NodeFinished(-1);
		}
		
		public override int GetNextCount ()
		{
			return 0;
		}
		
		/// <summary>
		/// No slot index is valid, so every request returns -1.
		/// </summary>
		public override int GetNext (int index)
		{
			return -1;
		}
		
		public override string GetNodeDetails ()
		{
			return "Exits the program.";
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
	}
	
	[EditorHelp("Cancel Quit Application", "Cancels quitting the player application using 'Application.CancelQuit'.", "")]
	[NodeInfo("Game/Application")]
	public class CancelQuitApplicationNode: BaseSchematicNode
	{
		public override void Execute (Schematic schematic)
		{
			Application.CancelQuit();
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails ()
		{
			return "Cancels the program exit.";
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
	}

	[EditorHelp("Capture Screenshot", "Captures a screenshot as a PNG file.", "")]
	[NodeInfo("Game/Application")]
	public class CaptureScreenshotNode: BaseSchematicNode
	{
		/// <summary>
		/// This value is read only while supersize is enabled, both in Execute and in the node
		/// details.
		/// </summary>
		[EditorHelp("Supersize Factor", "The factor by which the image's resolution will be increased.", "")]
		[EditorInfo(separator=true)]
		[EditorLayout("supersize", true, endCheckGroup=true, autoInit=true)]
		public SchematicFloat size;
		
		[EditorHelp("File Name", "Pathname to save the screenshot file to.", "")]
		public SchematicString filename = new SchematicString();
		
		[EditorHelp("Supersize", "Supersize the image (i.e. increase the resolution).", "")]
		public bool supersize = false;
		
		public override void Execute (Schematic schematic)
		{
			if (supersize)
			{
				// The factor is truncated to an int and negatives are raised to 0, e.g. 2.9 gives
				// 2 and -3 gives 0.
				int s = (int) size.GetValue(schematic);
				if (s < 0)
				{
					s = 0;
				}
				ScreenCapture.CaptureScreenshot(filename.GetValue(schematic), s);
			}
			else
			{
				// Without supersizing, the screenshot is taken at the normal screen resolution.
				ScreenCapture.CaptureScreenshot(filename.GetValue(schematic));
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails ()
		{
			// The details show the file name, plus the factor only while supersizing, e.g.
			// "shot.png supersize 2".
			return filename + (supersize ? " supersize " + size : "");
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
	}

	[EditorHelp("Open URL", "Opens an url in a browser.", "")]
	[NodeInfo("Game/Application")]
	public class OpenURLNode: BaseSchematicNode
	{
		[EditorHelp("URL", "The url that will be opened.\nDon't forget to add 'http://' at the start.", "")]
		public SchematicString url = new SchematicString();
		
		public override void Execute (Schematic schematic)
		{
			Application.OpenURL(url.GetValue(schematic));
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails ()
		{
			return url.ToString();
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
	}

	[EditorHelp("External Call", "Calls a function in the containing web page (Web Player only).", "")]
	[NodeInfo("Game/Application")]
	public class ExternalCallNode: BaseSchematicNode
	{
		[EditorHelp("Function Name", "The function that will be called.", "")]
		public SchematicString functionName = new SchematicString();
		
		[EditorArray(false, "Add Parameter", "Adds a parameter that will be used when calling the function.", "",
					 "Remove", "Removes this parameter.", "", isCopy=true, isMove=true,
					 foldout=true, foldoutText=new string[]{"Parameter", "The parameter will be used when calling the function.", ""})]
		public ExternalCallParameter[] parameter = new ExternalCallParameter[0];
		
		public override void Execute (Schematic schematic)
		{
			// Each parameter's value is resolved in list order at call time, so the page receives
			// the values in the same order as the list.
			if (parameter.Length != 0)
			{
				object[] p = new object[parameter.Length];
				
				for (int i = 0; i < p.Length; i++)
				{
					p[i] = parameter[i].GetValue(schematic);
				}
				Application.ExternalCall(functionName.GetValue(schematic), p);
			}
			else
			{
				// With no parameters an empty array is passed, so the call always gets a non-null
				// argument list.
				Application.ExternalCall(functionName.GetValue(schematic), new object[0]);
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails ()
		{
			if (parameter.Length != 0)
			{
				// Starts with the function name, then appends the parameters, putting ", " only
				// between parameters.
				StringBuilder b = new StringBuilder(functionName.ToString());
				for (int i = 0; i < parameter.Length; i++)
				{
					if (i > 0)
					{
						b.Append(", ");
					}
					b.Append(parameter[i]);
				}
				return b.ToString();
			}
			else
			{
				// With no parameters, the details are just the function name.
				return functionName.ToString();
			}
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
	}
	
	[EditorHelp("External Eval", "Evaluates script snippet in the containing web page (Web Player only).", "")]
	[NodeInfo("Game/Application")]
	public class ExternalEvalNode: BaseSchematicNode
	{
		[EditorHelp("Script", "The JavaScript snippet that will be executed.", "")]
		public SchematicString script = new SchematicString();
		
		public override void Execute (Schematic schematic)
		{
			// The script is evaluated in the hosting page exactly as resolved from the schematic
			// value.
			Application.ExternalEval(script.GetValue(schematic));
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails ()
		{
			return script.ToString();
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
	}
	
	[EditorHelp("Garbage Collection", "Explicitly requests a garbage collection, calling System.GC.Collect().", "")]
	[NodeInfo("Game/Application")]
	public class GarbageCollectionNode: BaseSchematicNode
	{
		public override void Execute (Schematic schematic)
		{
			// GC.Collect forces a blocking collection of all generations, which can cause a
			// noticeable frame stall.
			System.GC.Collect();
			schematic.NodeFinished(next);
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
	}
	
	[EditorHelp("Change Target Frame Rate", "Changes the target frame rate of the application.\n"
				+ "Sets 'Application.targetFramerate' to do that.",
				"")]
	[NodeInfo("Game/Application")]
	public class ChangeTargetFrameRateNode: BaseSchematicNode
	{
		[EditorHelp("Target Frame Rate", "The target frame rate that will be used.\n"
					+ "Set to -1 for the platform's default target frame rate.\n"
					+ "Will be converted to an integer value.",
					"")]
		public SchematicFloat frameRate = new SchematicFloat();
		
		public override void Execute (Schematic schematic)
		{
			// The float is truncated toward zero, e.g. 59.9 becomes 59, while -1 asks for the
			// platform default.
			Application.targetFrameRate = (int) frameRate.GetValue(schematic);
			schematic.NodeFinished(next);
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
	}

	[EditorHelp("Check Target Frame Rate", "Checks the target frame rate of the application with a defined value.\n"
				+ "If the check is valid, 'Success' will be executed next, otherwise 'Failed'.",
				"")]
	[NodeInfo("Game/Application", "Check/Game")]
	public class CheckTargetFrameRateNode: BaseSchematicCheckNode
	{
		[EditorHelp("Check Type", "Checks if the value is equal, not equal, less or greater than a defined value.\n"
					+ "Range inclusive checks if the value is between two defined values, including the values.\n"
					+ "Range exclusive checks if the value is between two defined values, excluding the values.\n"
					+ "Approximately checks if the value is similar to the defined value.",
					"")]
		public SchematicValueCheck check = new SchematicValueCheck();

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			// As in the auto save slot check, the value check is given the loaded data with the
			// keys for its check type and its compare values.
			check.UpgradeSchematicFloat(data, "check", "checkValue", "checkValue2");
		}
		
		public override void Execute (Schematic schematic)
		{
			// Compares the frame rate last set as the target, not the rate actually reached.
			if (check.Check(Application.targetFrameRate, schematic))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}
		
		public override string GetNodeDetails ()
		{
			return check.ToString();
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
	}
}
