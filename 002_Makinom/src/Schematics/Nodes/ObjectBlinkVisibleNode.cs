/*
 * Makes each selected game object blink by getting a RendererBlinker for it through
 * ComponentHelper and starting it with the same count and timings. Execute collects the objects
 * and evaluates every setting once. Continue then walks the list by index, starting one object per
 * call, and either goes straight on or waits the configured delay between objects. The pooled
 * object list belongs to the node from Execute until the last object has started, when it goes
 * back to the pool. Depending on the two wait flags, the schematic moves on at once, after all
 * objects have started, or after the computed blink duration.
 */
using Makinom.Behaviours;
using Makinom.Schematics;
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Object Blink Visible", "Blinks a game object visible and invisible a defined amount of times.\nThis is done by setting every Renderer and Projector component of the game object (and all of it's children) active or inactive.")]
	[NodeInfo("Game Object/Game Object", "Game Object/Renderer")]
	public class ObjectBlinkVisibleNode : BaseSchematicNode {

		/// <summary>
		/// Objects still waiting to start blinking. This is non-null only while a run is in
		/// progress and is handed back to the pool when the run ends.
		/// </summary>
		private List<GameObject> list = null;

		[EditorHelp("Start Visible", "If enabled, the game object will start blinking visible.\nIf disabled, the game object will start blinking invisible.")]
		public bool startVisible = false;
		[EditorInfo(separator = true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of renderers that will be used:\n" +
			"- Single: A single renderer attached to the game object.\n" +
			"- In Children: A single renderer attached to the game object or any child object.\n" +
			"- In Parent: A single renderer attached to the game object or any parent object.\n" +
			"- From Root: A single renderer attached to the game object's root or any child object (from the root).\n" +
			"- All: All renderers attached to the game object.\n" +
			"- All In Children: All renderers attached to the game object and child objects.\n" +
			"- All In Parent: All renderers attached to the game object and parent objects.\n" +
			"- All From Root: All renderers attached to the game object's root and child objects (from the root).")]
		public ComponentScope scope = ComponentScope.Single;
		[EditorHelp("Time Between (s)", "The time in seconds between activating two objects.\nOnly used if greater than 0 and more than one object will be used.")]
		public SchematicFloat timeBetweenValue = new SchematicFloat();
		[EditorHelp("Wait Between", "Wait for all objects to activate before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
		public bool waitBetween = true;
		[EditorHelp("Wait", "Wait for the game object to finish blinking before executing the next node.")]
		[EditorLayout("waitBetween", true, endCheckGroup = true, setDefault = true, defaultValue = false)]
		public bool wait = false;
		[EditorHelp("Blink Count", "The number of times the object will blink.\nOne blink is changing from one state to another (i.e. visible to invisible or invisible to visible).")]
		[EditorInfo(separator = true, titleLabel = "Blink Count")]
		public SchematicFloat blinkCount = new SchematicFloat();
		[EditorHelp("Visible Time (s)", "The time in seconds the game object will be visible.")]
		[EditorInfo(separator = true, titleLabel = "Visible Time")]
		public SchematicFloat visibleTime = new SchematicFloat();
		[EditorHelp("Invisible Time (s)", "The time in seconds the game object will be invisible.")]
		[EditorInfo(separator = true, titleLabel = "Invisible Time")]
		public SchematicFloat invisibleTime = new SchematicFloat();


		/// <summary>
		/// Position in the list of the next object that Continue will start.
		/// </summary>
		private int index = 0;
		/// <summary>
		/// Settings are evaluated once in Execute, so every object in one run blinks with identical
		/// values. The count is truncated from a float, so 2.9 gives 2 blinks.
		/// </summary>
		private int count = 0;
		private float visTime = 0;
		private float invisTime = 0;
		private float tmpTimeBetween = 0;


		/// <summary>
		/// Besides the base data, accepts a plain float stored under "timeBetween" and wraps it as
		/// a fixed SchematicFloat. A nested "onObject" entry configures usedObject.
		/// </summary>
		public override void SetData(DataObject data) {
			base.SetData(data);

			if(data.Contains<float>("timeBetween")) {
				float v = 0;
				data.Get("timeBetween", ref v);
				this.timeBetweenValue = new SchematicFloat(v);
			}

			if(data.Contains<DataObject>("onObject")) {
				this.usedObject.SetData(data.GetFile("onObject"));
			}
		}

		public override void Execute(Schematic schematic) {
			// A list left from an unfinished earlier run is returned to the pool before it is
			// replaced.
			if(this.list != null) {
				Maki.Pooling.GameObjectLists.Add(this.list);
			}
			this.list = this.usedObject.GetObjects(schematic);
			this.index = 0;

			// With no objects the list is pooled right away and the next node runs, so Continue
			// never indexes an empty list.
			if(this.list.Count > 0) {
				this.count = (int)this.blinkCount.GetValue(schematic);
				this.visTime = this.visibleTime.GetValue(schematic);
				this.invisTime = this.invisibleTime.GetValue(schematic);
				this.tmpTimeBetween = this.timeBetweenValue.GetValue(schematic);

				// Starts the first object; Continue then drives the rest.
				this.Continue(schematic);
				
				// Without waitBetween, the next node runs right after the first object has
				// started, while the remaining objects keep starting on their delay.
				if(!this.waitBetween) {
					schematic.NodeFinished(this.next);
				}
			} else {
				Maki.Pooling.GameObjectLists.Add(this.list);
				this.list = null;
				schematic.NodeFinished(this.next);
			}
		}

		public override void Continue(Schematic schematic) {
			// Null entries are skipped but still advance the index.
			if(this.list[this.index] != null) {
				RendererBlinker blinker = ComponentHelper.Get<RendererBlinker>(this.list[this.index]);
				// schematic.GetDeltaTime is passed as a delegate so the blinker advances with the
				// schematic's own time.
				blinker.Blink(this.startVisible, this.count, this.visTime, this.invisTime, this.scope, new GetFloat(schematic.GetDeltaTime));
			}
			this.index += 1;
			if(this.index < this.list.Count) {
				// A positive delay hands the next step to schematic.StartContinue with this node.
				// A zero or negative delay starts the next object in the same call by recursion.
				if(this.tmpTimeBetween > 0) {
					schematic.StartContinue(this.tmpTimeBetween, this);
				} else {
					this.Continue(schematic);
				}
			} else {
				// All objects have started, so the list is released and the index reset for the
				// next run.
				Maki.Pooling.GameObjectLists.Add(this.list);
				this.list = null;
				this.index = 0;
				// When waitBetween is off nothing more happens here, because Execute already
				// passed control to the next node.
				if(this.waitBetween) {
					// Sums the alternating visible and invisible times for count blinks. Example:
					// startVisible true, count 3, visible 0.5, invisible 0.2 gives 0.5 + 0.2 + 0.5
					// = 1.2 seconds before the next node runs, counted from when the last object
					// started.
					if(this.wait) {
						bool visible = this.startVisible;
						float countTime = 0;
						for(int i = 0; i < this.count; i++) {
							countTime += (visible ? this.visTime : this.invisTime);
							visible = !visible;
						}
						schematic.StartTime(countTime, this.next);
					} else {
						schematic.NodeFinished(this.next);
					}
				}
			}
		}

		/// <summary>
		/// Editor summary, for example "&lt;object&gt;: StartVisible, &lt;count&gt; times".
		/// </summary>
		public override string GetNodeDetails() {
			return this.usedObject + ": Start" + (this.startVisible ? "Visible" : "Invisible") + ", " + this.blinkCount + " times";
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}

	}
}
