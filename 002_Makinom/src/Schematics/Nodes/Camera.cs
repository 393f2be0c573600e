/*
 * Nodes for visual script flows that control the camera, each doing its work only when the
 * schematic's PerformCamera is set. They reset or fade the camera back to the view the schematic
 * stored at its start, shake it, switch its projection, branch on its projection, parent it to or
 * free it from an object, and set render texture targets. Each Execute hands control onward
 * through NodeFinished, or through StartTime when the node should hold the flow for a set time.
 * The flow goes on even when PerformCamera is off or no camera is found. Object lists from
 * selections go back to the shared pool once a node is done with them.
 */
namespace Makinom.Schematics.Nodes
{
	using System.Collections.Generic;
	using Makinom;
	using Makinom.Schematics;
	using Makinom.Behaviours;
	using UnityEngine;

	/// <summary>
	/// Node: Resets the camera to the position, rotation and field of view it had at the beginning of this schematic.
	/// </summary>
	[EditorHelp("Initial Camera Position", "Resets or fades the camera to the position, rotation and field of view it had at the beginning of this schematic.\nThis node will unmount the camera from it's parent object.", "")]
	[NodeInfo("Game Object/Camera")]
	public class InitialCameraPositionNode : BaseSchematicNode
	{
		/// <summary>
		/// Read only when fading; a negative result is raised to zero in Execute.
		/// </summary>
		[EditorHelp("Time (s)", "The time in seconds used to fade the camera.", "")]
		[EditorLayout("fade", true, autoInit=true)]
		public SchematicFloat timeValue;
		[EditorHelp("Fade Position", "The camera position is changed over time to the initial position.\nIf disabled, the camera is set to the initial position immediately.", "")]
		public bool fade = false;
		[EditorHelp("Wait", "Wait until the fading is done before the next node is executed.", "")]
		public bool wait = false;
		[EditorHelp("Interpolation", "The interpolation used for fading the camera.", "")]
		[EditorLayout(endCheckGroup=true)]
		public EaseType interpolation = EaseType.Linear;
	
		public InitialCameraPositionNode()
		{
		}
	
		/// <summary>
		/// Converts the old single "time" float into a SchematicFloat, but only when fade is
		/// already set after base.SetData; without fade the old time is not carried over.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			//Backwards compatibility
			if (data.Contains<float>("time")) //used by old schematic format
			{
				if (fade)
				{
					float value = 0.0f;
					data.Get("time", ref value);
					timeValue = new SchematicFloat(value);
				}
			}
		}
		
		public override void Execute(Schematic schematic)
		{
			// With fade off, time is zero, so a value of -2 or 3 gives 0. With fade on, -2 becomes
			// 0 and 3 stays 3.
			float time = fade ? Mathf.Max(0.0f, timeValue.GetValue(schematic)) : 0.0f;
			if (schematic.PerformCamera)
			{
				Camera cam = schematic.GetCamera();
				if (cam != null)
				{
					if (fade)
					{
						// Puts the camera back under its starting parent before the mover runs, so
						// the stored start position and rotation apply in that parent's space.
						cam.transform.SetParent(schematic.InitialCamParent);
						// Reuses a mover already on the camera rather than adding a second one, so
						// repeated fades drive a single component.
						CameraMoverComponent mover = cam.gameObject.GetComponent<CameraMoverComponent>();
						if (mover == null)
						{
							mover = cam.gameObject.AddComponent<CameraMoverComponent>();
						}
						// Hands over the stored start pose, the field of view and the schematic's
						// delta time, so the mover does the gradual change over the following
						// frames.
						mover.SetTargetData(schematic.InitialCamPosition, schematic.InitialCamRotation, schematic.InitialFieldOfView, cam, interpolation, time, schematic.GetDeltaTime);
					}
					else
					{
						schematic.ResetCameraPosition();
					}
				}
			}
			// Waiting happens only when both fade and wait are set. An instant reset always
			// continues at once, even if wait is ticked.
			if (fade && wait)
			{
				// Holds the flow for the fade time before going to next. This also happens when no
				// camera was found.
				schematic.StartTime(time, next);
			}
			else
			{
				schematic.NodeFinished(next);
			}
		}
		
		public override string GetNodeDetails()
		{
			return fade ? "Fade " + timeValue + (wait ? "s (wait)" : "s") : "Set";
		}
		
		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
	
	/// <summary>
	/// Node: Shake the camera.
	/// </summary>
	[EditorHelp("Shake Camera", "Shakes the camera.", "")]
	[NodeInfo("Game Object/Camera")]
	public class ShakeCameraNode : BaseSchematicNode
	{
		[EditorHelp("Time (s)", "The time in seconds the camera will shake.", "")]
		[EditorLimit(0.0f, false)]
		public SchematicFloat timeValue = new SchematicFloat(0.5f);
		[EditorHelp("Wait", "Wait until the shaking is done before the next node is executed.", "")]
		public bool wait = false;
		[EditorHelp("Speed", "The speed at which the camera will shake.", "")]
		[EditorInfo(separator=true)]
		public SchematicFloat speedValue = new SchematicFloat(75.0f);
		[EditorHelp("Shake X-Axis", "Shake the camera along the X-axis.", "")]
		[EditorInfo(separator=true)]
		public bool xShake = true;
		[EditorHelp("Intensity X", "How hard the camera will shake on the X-axis.\nUse a value between 0 and 1.", "")]
		[EditorLayout("xShake", true, endCheckGroup=true)]
		public SchematicFloat xIntensityValue = new SchematicFloat(0.2f);
		[EditorHelp("Shake Y-Axis", "Shake the camera along the Y-axis.", "")]
		[EditorInfo(separator=true)]
		public bool yShake = false;
		[EditorHelp("Intensity Y", "How hard the camera will shake on the Y-axis.\nUse a value between 0 and 1.", "")]
		[EditorLayout("yShake", true, endCheckGroup=true)]
		public SchematicFloat yIntensityValue = new SchematicFloat(0.2f);
		[EditorHelp("Shake Z-Axis", "Shake the camera along the Z-axis.", "")]
		[EditorInfo(separator=true)]
		public bool zShake = false;
		[EditorHelp("Intensity Z", "How hard the camera will shake on the Z-axis.\nUse a value between 0 and 1.", "")]
		[EditorLayout("zShake", true, endCheckGroup=true)]
		public SchematicFloat zIntensityValue = new SchematicFloat(0.2f);
		
		public ShakeCameraNode()
		{
		}
	
		/// <summary>
		/// Old-format data kept plain floats under "time", "speed", "intensity", "yIntensity" and
		/// "zIntensity". Finding "time" turns all five into SchematicFloats, and the x intensity
		/// comes from the key "intensity".
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			//Backwards compatibility
			if (data.Contains<float>("time")) //used by old schematic format
			{
				float value = 0.0f;
				data.Get("time", ref value);
				timeValue = new SchematicFloat(value);
				data.Get("speed", ref value);
				speedValue = new SchematicFloat(value);
				data.Get("intensity", ref value);
				xIntensityValue  = new SchematicFloat(value);
				data.Get("yIntensity", ref value);
				yIntensityValue  = new SchematicFloat(value);
				data.Get("zIntensity", ref value);
				zIntensityValue  = new SchematicFloat(value);
			}
		}
		
		public override void Execute(Schematic schematic)
		{
			// A negative shake time counts as zero. With wait set, that means no delay.
			float time = Mathf.Max(0.0f, timeValue.GetValue(schematic));
			if (schematic.PerformCamera)
			{
				Camera cam = schematic.GetCamera();
				if (cam != null)
				{
					ShakeMoverComponent shakeMover = ComponentHelper.Get<ShakeMoverComponent>(cam.gameObject);
					// A disabled axis passes 0. Each intensity is clamped to the range 0 to 1, so
					// 1.5 becomes 1 and -0.3 becomes 0. Speed is kept at 0 or above.
					shakeMover.StartShake(cam.transform, time,
						Mathf.Clamp01(xShake ? xIntensityValue.GetValue(schematic) : 0.0f),
						Mathf.Clamp01(yShake ? yIntensityValue.GetValue(schematic) : 0.0f),
						Mathf.Clamp01(zShake ? zIntensityValue.GetValue(schematic) : 0.0f), Mathf.Max(0.0f, speedValue.GetValue(schematic)), schematic.GetDeltaTime);
				}
			}
			// The wait time is the clamped shake time, so the flow resumes when the shake is meant
			// to end.
			if (wait)
			{
				schematic.StartTime(time, next);
			}
			else
			{
				schematic.NodeFinished(next);
			}
		}
		
		public override string GetNodeDetails()
		{
			return (timeValue + (wait ? "s (wait), speed " : "s, speed ")) + speedValue;
		}
		
		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
	
	/// <summary>
	/// Node: Sets the camera to be orthographic or perspective.
	/// </summary>
	[EditorHelp("Orthographic Camera", "Sets the camera to be orthographic or perspective.", "")]
	[NodeInfo("Game Object/Camera")]
	public class OrthographicCameraNode : BaseSchematicNode
	{
		[EditorHelp("Orthographic", "If enabled, the camera will be set orthographic.\nIf disabled, the camera will be set perspective.", "")]
		public bool orthographic = false;
		[EditorHelp("Orthographic Size", "Camera's half-size when in orthographic mode.\nThe smaller the size, the nearer the camera will be to the player.", "")]
		[EditorLayout("orthographic", true, endCheckGroup=true)]
		public SchematicFloat orthographicSize = new SchematicFloat(5.0f);
	
		public OrthographicCameraNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			if (schematic.PerformCamera)
			{
				Camera cam = schematic.GetCamera();
				if (cam != null)
				{
					// Only the mode is set for perspective; the orthographic size stays as it was
					// and applies again if the camera is made orthographic later.
					cam.orthographic = orthographic;
					if (orthographic)
					{
						// The size is applied after the mode is switched, with no clamping.
						cam.orthographicSize = orthographicSize.GetValue(schematic);
					}
				}
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return orthographic ? "Orthographic, " + orthographicSize : "Perspective";
		}
		
		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
	
	/// <summary>
	/// Node: If the camera is orthographic, 'Orthographic' is executed, otherwise 'Perspective'.
	/// </summary>
	[EditorHelp("Is Camera Orthographic", "If the camera is orthographic, 'Orthographic' is executed, otherwise 'Perspective'.", "")]
	[NodeInfo("Game Object/Camera", "Check/Game Object")]
	public class IsCameraOrthographicNode : BaseSchematicCheckNode
	{
		public IsCameraOrthographicNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// A missing camera counts as perspective and leads to the failure output.
			if (Check(schematic.GetCamera()))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}
		
		private bool Check(Camera camera)
		{
			if (camera != null)
				return camera.orthographic;
			return false;
		}
		
		/// <summary>
		/// Output 0 is next, reached when the camera is orthographic. Output 1 is nextFail, reached
		/// for perspective or no camera.
		/// </summary>
		public override string GetNextName(int index)
		{
			if (index == 0) return "Orthographic";
			if (index == 1) return "Perspective";
			return base.GetNextName(index);
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
	
	/// <summary>
	/// Node: Mounts or unmounts a camera to an object.
	/// </summary>
	[EditorHelp("Mount Camera", "Mounts or unmounts the camera to a game object.", "")]
	[NodeInfo("Game Object/Camera")]
	public class MountCameraNode : BaseSchematicNode
	{
		[EditorInfo(separator=true, titleLabel="Target Object")]
		[EditorLayout("mount", true, autoInit=true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorLayout(endCheckGroup=true, autoInit=true)]
		public MountSettings mountSettings;
		[EditorHelp("Mount", "If enabled, the camera will be mounted to a game object.\nIf disabled, the camera will be unmounted from it's current parent object.", "")]
		public bool mount = false;
	
		public MountCameraNode()
		{
		}
		
		/// <summary>
		/// Old-format data stored the target under "targetObject". It is loaded into a new
		/// selection only when mount is already set after base.SetData.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			//Backwards compatibility
			if (data.Contains<DataObject>("targetObject") && mount) //used by old schematic format
			{
				usedObject = new SchematicObjectSelection();
				usedObject.SetData(data.GetFile("targetObject"));
			}
		}
	
		public override void Execute(Schematic schematic)
		{
			if (schematic.PerformCamera)
			{
				Camera cam = schematic.GetCamera();
				// The objects are fetched only when the node mounts, even when the camera is missing,
				// and the list then goes back to the pool below.
				List<GameObject> objs = mount ? usedObject.GetObjects(schematic) : null;
				// Finds the first non-null object. If every entry is null, the index stays 0 and
				// the null check below stops the mount. For [null, A, B] the camera mounts on A.
				int objIndex = 0;
				for (int i=0; objs != null && i < objs.Count; i++)
				{
					if (objs[i] != null)
					{
						objIndex = i;
						break;
					}
				}
				if (cam != null)
				{
					if (mount)
					{
						// Covers both an empty list and a list holding only null entries; in
						// either case the camera is left as it is.
						if (objs.Count > 0 && objs[objIndex] != null)
						{
							mountSettings.MountTo(objs[objIndex].transform, cam.transform);
						}
					}
					else
					{
						// Unmounting only removes the parent. Position and rotation are not
						// restored.
						cam.transform.SetParent(null);
					}
				}
				// Returns the list to the pool (the pool ignores null), so it must not be used after
				// this line.
				Maki.Pooling.GameObjectLists.Add(objs);
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return mount ? "Mount on " + usedObject : "Unmount";
		}
		
		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
	
	/// <summary>
	/// Node: Sets the render texture used as target for a camera (render to texture).
	/// </summary>
	[EditorHelp("Camera Target Texture", "Set the 'RenderTexture' used as target for a camera - the camera will render into the defined texture.\nYou must select a 'RenderTexture' asset.\nSelect no texture to remove the target texture and render to the screen again.", "")]
	[NodeInfo("Game Object/Camera")]
	public class CameraTargetTextureNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel="Camera Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection(SchematicObjectType.Camera);
		[EditorHelp("Scope", "Select the scope of cameras that will be used:\n- Single: A single camera attached to the game object.\n- In Children: A single camera attached to the game object or any child object.\n- In Parent: A single camera attached to the game object or any parent object.\n- From Root: A single camera attached to the game object's root or any child object (from the root).\n- All: All cameras attached to the game object.\n- All In Children: All cameras attached to the game object and child objects.\n- All In Parent: All cameras attached to the game object and parent objects.\n- All From Root: All cameras attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;
		[EditorInfo(separator=true, titleLabel="Render Texture", label="You must select a 'RenderTexture' asset.")]
		public SchematicTextureSelection texture = new SchematicTextureSelection();
		
		public CameraTargetTextureNode()
		{
		}
		
		/// <summary>
		/// Old-format data stored the camera selection under "cameraObject" and now loads into the
		/// existing usedObject.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			//Backwards compatibility
			if (data.Contains<DataObject>("cameraObject")) //used by old schematic format
			{
				usedObject.SetData(data.GetFile("cameraObject"));
			}
		}
	
		public override void Execute(Schematic schematic)
		{
			if (schematic.PerformCamera)
			{
				RenderTexture target = null;
				Texture tex = texture.GetTexture(schematic);
				// Anything other than a RenderTexture, including no texture at all, leaves target
				// null. Assigning null sends the cameras back to drawing on the screen.
				if (tex is RenderTexture)
				{
					target = tex as RenderTexture;
				}
				List<GameObject> objs = usedObject.GetObjects(schematic);
				// Single scopes set at most one camera per selected object, while the All scopes
				// set every camera that the scope finds.
				if (ComponentHelper.IsSingleScope(scope))
				{
					for (int i=0; i < objs.Count; i++)
					{
						Camera cam = ComponentHelper.GetSingle<Camera>(objs[i], scope);
						if (cam != null)
						{
							cam.targetTexture = target;
						}
					}
				}
				else
				{
					for (int i=0; i < objs.Count; i++)
					{
						Camera[] cams = ComponentHelper.GetAll<Camera>(objs[i], scope);
						// GetAll may return null for an object; such an object is skipped.
						if (cams != null)
						{
							for (int c=0; c < cams.Length; c++)
							{
								cams[c].targetTexture = target;
							}
						}
					}
				}
				// Returns the object list to the pool after every camera has been updated.
				Maki.Pooling.GameObjectLists.Add(objs);
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return usedObject + ": " + texture;
		}
		
		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
