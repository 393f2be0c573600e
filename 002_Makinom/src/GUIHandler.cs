/*
 * Manages the on-screen GUI: boxes, tooltips, images, HUDs and notifications on a fixed set of GUI
 * layers, along with focus, drawing order, clicks, window dragging and cursor-over detection. Init
 * must run before anything else, because it sizes the per-layer box, tooltip and image collections
 * from Maki.GUILayers.Count and, in play mode, creates the layouts, the canvas (new UI only) and a
 * HUD creation coroutine. Each frame Tick updates the forced tooltip, the cursor raycast, the HUDs
 * and the boxes, then turns mouse or touch presses and releases into drag and click handling,
 * while ShowGUI draws the layers through GUI.matrix. Within a layer's list, later entries are
 * drawn on top and hit-tested first, so the searches walk layers and lists backwards, and moving a
 * box to the end of its list brings it forward. Focus, drag info, tooltip state and the
 * notification counters are shared by all of these paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Makinom.Behaviours;
using Makinom.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Makinom
{
	public class GUIHandler
	{
		/// <summary>
		/// Single shared instance; the constructor is private and Instance creates it on first
		/// access.
		/// </summary>
		static GUIHandler instance;
		// Constructor: ---------------------------------------------------------
		GUIHandler()
		{
			// A second construction only logs an error; the existing instance stays registered and
			// the new object is not stored.
			if (instance != null)
			{
				Debug.LogError("You can't create two instances of GUIHandler!");
				return;
			}
			instance = this;
		}

		// Instance: ------------------------------------------------------------
		public static GUIHandler Instance
		{
			get
			{
				if (instance == null)
					new GUIHandler();
				return instance;
			}
		}

		/// <summary>
		/// All layer-indexed collections get one slot per GUI layer, so every box's
		/// Settings.layerID must lie in [0, Count). If several layers are flagged as screen fader,
		/// the highest index wins.
		/// </summary>
		public void Init()
		{
			settings = Maki.MenuSettings;
			boxList = new List<GUIBox>[Maki.GUILayers.Count];
			tooltipList = new List<GUIBox>[Maki.GUILayers.Count];
			imageList = new Dictionary<int, ImageFader>[Maki.GUILayers.Count];
			for (int i = 0; i < boxList.Length; i++)
			{
				boxList[i] = new List<GUIBox>();
				tooltipList[i] = new List<GUIBox>(); 
				imageList[i] = new Dictionary<int, ImageFader>();
				if (Maki.GUILayers.Get(i).isScreenFader)
					screenFaderLayerID = i;
			}
			focusedBox = null;
			focusBlocked = false;
			hudList = new List<HUD>();
			notification = new Dictionary<string, NotificationHandler>();
			isNewUI = false;

			// Make layouts
			if (Application.isPlaying)
			{
				// Layouts, the canvas and the HUD coroutine are only created while the application
				// is playing.
				layout = Maki.GUILayouts.CreateLayouts();
				CreateCanvas();
				Maki.StartCoroutine(CreateHUDs());
			}
		}
		/// <summary>
		/// Listeners are invoked by FireHUDUpdate, which runs when hover tooltip content becomes
		/// non-null, when a tooltip is forced and when a forced tooltip times out.
		/// </summary>
		public event NotifyChanged UpdateHUD
		{
			add { updateHUDHandler += value; }
			remove { updateHUDHandler -= value; }
		}
		public void FireHUDUpdate()
		{
			if (updateHUDHandler != null)
				updateHUDHandler();
		}

		/// <summary>
		/// Real time of the last press. On release Tick passes the time since then to CheckClick as
		/// releasedAfter: a press at 10.2 s and a release at 10.5 s give 0.3.
		/// </summary>
		float			lastClickTime = -1;
		MenuSettings	settings;

		public MenuSettings Settings
		{
			get { return settings; }
		}

		// Layout: --------------------------------------------------------------
		GUIBaseLayout[]	layout;
		/// <summary>
		/// Returns null for an out-of-range index instead of throwing.
		/// </summary>
		public GUIBaseLayout GetLayout(int index)
		{
			if (index >= 0 && index < layout.Length)
				return layout[index];
			return null;
		}

		// Control: -------------------------------------------------------------
		public bool IsControlShown()
		{
			// True as soon as any layer holds a controlable box; hidden boxes count as well.
			for (int i = 0; i < boxList.Length; i++)
				for (int j = 0; j < boxList[i].Count; j++)
					if (boxList[i][j].controlable)
						return true;
			return false;
		}

		/// <summary>
		/// While true, the Focus setter ignores every change, AddBox adds controlable boxes without
		/// focusing them, and CheckClick tests only the focused box. RemoveBox clears it when the
		/// focused box is removed.
		/// </summary>
		bool focusBlocked = false;
		public bool FocusBlocked
		{
			get { return focusBlocked; }
			set { focusBlocked = value; }
		}

		GUIBox focusedBox;
		/// <summary>
		/// Setting null clears focus without calling FocusLost. A different box is accepted only if
		/// controlable: the old box's UnfocusedClick is reset and FocusLost runs before the new
		/// box's FocusGained. Non-controlable values leave focus unchanged.
		/// </summary>
		public GUIBox Focus
		{
			get { return focusedBox; }
			set
			{
				if (!focusBlocked)
					if (value == null)
						focusedBox = null;
					else if (focusedBox != value)
					{
						if (value.controlable)
						{
							if (focusedBox != null && focusedBox.Content != null)
							{
								focusedBox.UnfocusedClick = false;
								focusedBox.Content.FocusLost();
							}

							if (value.Content != null)
								value.Content.FocusGained();

							focusedBox = value;

							if (focusedBox.uiComponent != null)
								focusedBox.uiComponent.transform.SetAsLastSibling();

							// Remove then Add moves the box to the end of its layer list, its
							// topmost place for drawing and hit tests. A box not yet in the list
							// is simply appended.
							boxList[focusedBox.Settings.layerID].Remove(focusedBox);
							boxList[focusedBox.Settings.layerID].Add(focusedBox);
						}
					}
			}
		}

		// Tooltip: -------------------------------------------------------------
		IContentSimple tooltipContent;
		/// <summary>
		/// Set by ForceTooltip; the getter only falls back to it while no hover tooltip is set.
		/// </summary>
		IContentSimple forcedTooltipContent;
		public IContentSimple TooltipContent
		{
			get { return tooltipContent != null ? tooltipContent : forcedTooltipContent; }
			// Any real change discards the forced tooltip and its timer, moves the cursor
			// exit/enter calls from the old to the new scene object, and fires a HUD update only
			// for non-null content. Reassigning the same value does nothing, so the per-frame
			// assignment from Tick does not refire events.
			set
			{
				if (tooltipContent != value)
				{
					tooltipResetTime = -1;
					forcedTooltipContent = null;
					if (tooltipContent is SceneObjectComponent)
						(tooltipContent as SceneObjectComponent).CursorExit();

					tooltipContent = value;

					if (tooltipContent is SceneObjectComponent)
						(tooltipContent as SceneObjectComponent).CursorEnter();

					if (tooltipContent != null)
						FireHUDUpdate();
				}
			}
		}
		/// <summary>
		/// Seconds left before the forced tooltip is dropped; -1 means no timer. Tick only counts
		/// down while it is above zero, so a displayTime of 0 or less keeps the forced tooltip
		/// until it is toggled off or the hover tooltip changes. With displayTime 2 it is cleared
		/// on the first frame that takes the total below zero.
		/// </summary>
		float tooltipResetTime = -1;

		/// <summary>
		/// With closeSame, forcing the tooltip that is already forced switches it off instead; both
		/// branches fire a HUD update.
		/// </summary>
		public void ForceTooltip(IContentSimple tooltip, float displayTime, bool closeSame)
		{
			if (closeSame && forcedTooltipContent == tooltip)
			{
				forcedTooltipContent = null;
				tooltipResetTime = -1;
			}
			else
			{
				forcedTooltipContent = tooltip;
				tooltipResetTime = displayTime;
			}
			FireHUDUpdate();
		}

		// Drag info: -----------------------------------------------------------
		GUIBox dragInfo;
		public GUIBox DragInfo
		{
			get { return dragInfo; }
			// The previous drag info box starts closing through InitOut unless it is already
			// closing or closed.
			set
			{
				if (dragInfo != null)
					if (!dragInfo.IsClosing && !dragInfo.IsClosed)
						dragInfo.InitOut();
				dragInfo = value;
			}
		}

		// Show Info Frame: -----------------------------------------------------
		public GUIBox ShowInfo(string text, string name, int guiBoxID, float time, GameObject atObject, Vector2 posOffset)
		{
			// The box is made non-controlable so showing it never takes focus, and it closes
			// itself after the given time. The position offset is only applied when a target
			// object is given.
			GUIBox info = Maki.GUIBoxes.Create(guiBoxID);
			info.controlable = false;
			info.CloseAfter(time, false);
			info.Content = new DialogueContent(text, name);
			if (atObject != null)
			{
				info.BaseOffset = posOffset;
				info.AtObject = atObject;
			}
			info.InitIn();
			return info;
		}

		// Notification: --------------------------------------------------------
		Dictionary<string, NotificationHandler> notification;
		/// <summary>
		/// Silently dropped while notifications are blocked. One handler per key is created on
		/// first use and owns that key's queue.
		/// </summary>
		public void AddNotification(string key, GUIBox box, bool doQueue)
		{
			if (NotificationsBlocked)
				return;
			NotificationHandler handler;
			if (!notification.TryGetValue(key, out handler))
			{
				handler = new NotificationHandler();
				notification.Add(key, handler);
			}
			handler.AddNotification(box, doQueue);
		}
		/// <summary>
		/// Pausing nests: each true increments, each false decrements, clamped at 0. Paused twice
		/// and unpaused once is still paused. Every handler is told to refresh after each change.
		/// </summary>
		int notificationsPaused = 0;
		public bool NotificationsPaused
		{
			get { return notificationsPaused > 0; }
			set
			{
				if (value)
					notificationsPaused++;
				else
				{
					notificationsPaused--;
					if (notificationsPaused < 0)
						notificationsPaused = 0;
				}
					
				foreach(KeyValuePair<string, NotificationHandler> kvp in notification)
					kvp.Value.UpdatePausedState();
			}
		}

		/// <summary>
		/// Same nesting as pausing, but handlers are not notified; it only gates AddNotification.
		/// </summary>
		int notificationsBlocked = 0;
		public bool NotificationsBlocked
		{
			get { return notificationsBlocked > 0; }
			set
			{
				if (value)
					notificationsBlocked++;
				else
				{
					notificationsBlocked--;
					if (notificationsBlocked < 0)
						notificationsBlocked = 0;
				}
			}
		}
		/// <summary>
		/// Creates the key's handler if missing so the pause state exists before that key's first
		/// notification.
		/// </summary>
		public void PauseNotifications(string key, bool pause)
		{
			NotificationHandler handler;
			if (!notification.TryGetValue(key, out handler))
			{
				handler = new NotificationHandler();
				notification.Add(key, handler);
			}
			handler.Paused = pause;
		}

		// Tick/Click: ----------------------------------------------------------
		public void Tick()
		{
			// Unfocused click: -------------------------------------------------
			// - Only new UI
			if (IsNewUI)
				if ((settings.focusLeftClick && Input.GetMouseButtonDown(0)) ||
					(settings.focusRightClick && Input.GetMouseButtonDown(1)) ||
					(settings.focusMiddleClick && Input.GetMouseButtonDown(2)))
					CheckUnfocusedClick();

			// Counts down a forced tooltip with GUI delta time and clears it with a HUD update
			// when time runs out.
			if (tooltipResetTime > 0)
			{
				tooltipResetTime -= Maki.Core.GUIDeltaTime;
				if (tooltipResetTime < 0)
				{
					tooltipResetTime = -1;
					forcedTooltipContent = null;
					FireHUDUpdate();
				}
			}

			// Cursor position: -------------------------------------------------
			if (Maki.Game.Camera != null)
			{
				// Raycasts from the game camera through the mouse, limited by hudDistance and
				// hudMask. Content is only looked up again when the hit transform changes, and a
				// miss clears both fields. Without a camera the previous cursor state is left as
				// it was.
				Ray ray = Maki.Game.Camera.ScreenPointToRay(Input.mousePosition);
				RaycastOutput output;
				if (RaycastHelper.Raycast(Maki.GameSettings.raycastType,
					ray.origin, ray.direction, out output, settings.hudDistance, settings.hudMask))
				{
					if (cursorTransform != output.transform)
					{
						cursorTransform = output.transform;

						if (cursorTransform != null)
							cursorContent = ComponentHelper.GetContent(cursorTransform.gameObject, ComponentScopeSingle.InObject);
						else
							cursorContent = null;
					}
				}
				else
				{
					cursorTransform = null;
					cursorContent = null;
				}
			}

			// Tick HUD: --------------------------------------------------------
			Maki.HUDs.CheckToggleKeys();

			Maki.InputKeys.ResetAxisHUD();
			for (int i = 0; i < hudList.Count; i++)
				hudList[i].Tick();

			// Tick boxes: ------------------------------------------------------
			Tick(Maki.Core.GUIDeltaTime);

			// Touch input: -----------------------------------------------------
			bool touchDown = Input.GetMouseButtonDown(0) ||
				(Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began);
			// Only mouse button 0 or exactly one touch counts; with two or more touches only the
			// mouse button state applies.
			bool touchUp = Input.GetMouseButtonUp(0) ||
				(Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended);

			// Dragging window: -------------------------------------------------
			if (dragWindow != null)
			{
				// Release ends the drag. Otherwise the window moves by the change of the pointer
				// in its layer's coordinates: from (100,50) to (104,48) moves it by (4,-2), and
				// the new point becomes the reference.
				if (touchUp)
					dragWindow = null;
				else
				{
					Vector2 newPos = Maki.GUILayers.Get(dragWindow.Settings.layerID).GetPoint(Maki.Control.MousePosition);
					dragWindow.MoveBasePosition(newPos - clickPosition);
					clickPosition = newPos;
				}
			}
			else
			{
				// Check drag: --------------------------------------------------
				if (touchDown)
					CheckDragWindow(Maki.Control.MousePosition);

				// Mouse over selection: ----------------------------------------
				else if (settings.choiceMouseOver &&
					(!settings.choiceMouseOverUnlocked || Cursor.lockState != CursorLockMode.Locked) &&
					Focus != null && Focus.Content != null)
				{
					// This setting searches all boxes from the top down; otherwise only the
					// focused box gets the mouse-over check.
					if (settings.choiceMouseOverUnfocused)
						MouseOverSelection();
					else
						Focus.Content.MouseOverSelection(Maki.GUILayers.Get(Focus.Settings.layerID).GetPoint(Maki.Control.MousePosition));          
				}
			}

			// Check click: -----------------------------------------------------
			if (touchDown)
				lastClickTime = Time.realtimeSinceStartup;
			else if (touchUp)
			{
				// On release the focused box's UnfocusedClick is reset before the click is
				// dispatched; the consumed flag and the result stay local here.
				if (Focus != null)
					Focus.UnfocusedClick = false;

				bool clickConsumed = false;
				CheckClick(Maki.Control.MousePosition, Time.realtimeSinceStartup - lastClickTime, ref clickConsumed);
			}
		}
		/// <summary>
		/// Images and boxes tick first, then the tooltip is chosen, then tooltip boxes tick, so
		/// they see this frame's tooltip content. A box under the mouse overrides the raycast
		/// cursor content.
		/// </summary>
		void Tick(float t)
		{
			for (int i = 0; i < imageList.Length; i++)
				foreach (KeyValuePair<int, ImageFader> kvp in imageList[i])
					kvp.Value.Tick(t);

			for (int i = 0; i < boxList.Length; i++)
				for (int j = 0; j < boxList[i].Count; j++)
					boxList[i][j].Tick(t);

			if (!FindTooltip())
				TooltipContent = cursorContent;

			for (int i = 0; i < tooltipList.Length; i++)
				for (int j = 0; j < tooltipList[i].Count; j++)
					tooltipList[i][j].Tick(t);
		}
		/// <summary>
		/// The topmost visible box whose content bounds contain the mouse decides, even if its
		/// GetTooltip returns null; then the cursor content is not used. Each layer converts the
		/// mouse position into its own coordinates.
		/// </summary>
		bool FindTooltip()
		{
			for (int i = boxList.Length - 1; i >= 0; i--)
			{
				Vector2 mousePos = Maki.GUILayers.Get(i).GetPoint(Maki.Control.MousePosition);
				for (int j = boxList[i].Count - 1; j >= 0; j--)
					if (!boxList[i][j].hidden &&
						boxList[i][j].Content != null &&
						boxList[i][j].Content.InContentBounds(mousePos))
					{
						TooltipContent = boxList[i][j].Content.GetTooltip(mousePos);
						return true;
					}
			}
			return false;
		}

		/// <summary>
		/// Stops at the first content, from the top down, that reports it handled the mouse-over.
		/// </summary>
		public void MouseOverSelection()
		{
			for (int i = boxList.Length - 1; i >= 0; i--)
			{
				Vector2 mousePos = Maki.GUILayers.Get(i).GetPoint(Maki.Control.MousePosition);      
				for (int j = boxList[i].Count - 1; j >= 0; j--)
					if (!boxList[i][j].hidden &&
						boxList[i][j].Content != null &&
						boxList[i][j].Content.MouseOverSelection(mousePos))
						return;
			}
		}

		/// <summary>
		/// Reads Event.current, so it must run in an OnGUI pass. The screen fader is drawn right
		/// after its layer, so higher layers cover it; with no fader layer (-1) it is drawn after
		/// all layers. GUI.matrix is restored because ShowLayer replaces it per layer.
		/// </summary>
		public void ShowGUI()
		{
			// Unfocused click: -------------------------------------------------
			// - Only old UI
			if (Event.current.type == EventType.MouseDown &&
				((settings.focusLeftClick && Event.current.button == 0) ||
				(settings.focusRightClick && Event.current.button == 1) ||
				(settings.focusMiddleClick && Event.current.button == 2)))
				CheckUnfocusedClick();

			Matrix4x4 originalMatrix = GUI.matrix;
			for (int i = 0; i < boxList.Length; i++)
			{
				ShowLayer(i);

				if (screenFaderLayerID == i)
					Maki.ScreenFader.ShowGUI();
			}
			if (screenFaderLayerID == -1)
				Maki.ScreenFader.ShowGUI();
			GUI.matrix = originalMatrix;
		}

		/// <summary>
		/// Only the topmost visible box whose InBox contains the pointer receives the unfocused
		/// click.
		/// </summary>
		void CheckUnfocusedClick()
		{
			for (int i = boxList.Length - 1; i >= 0; i--)
			{
				Vector2 mousePos = Maki.GUILayers.Get(i).GetPoint(Maki.Control.MousePosition);
				for (int j = boxList[i].Count - 1; j >= 0; j--)
					if (!boxList[i][j].hidden &&
						boxList[i][j].Content != null &&
						boxList[i][j].Content.InBox(mousePos))
					{
						boxList[i][j].Content.CheckUnfocusedClick();
						return;
					}
			}
		}

		/// <summary>
		/// Order inside a layer: images, ordinary boxes, the focused box, the drag info box,
		/// notifications, then tooltips other than the drag info box. The focused box therefore
		/// covers other boxes, and notifications cover it.
		/// </summary>
		void ShowLayer(int layer)
		{
			GUI.matrix = Maki.GUILayers.Get(layer).Matrix4x4;

			// Show images:
			foreach (KeyValuePair<int, ImageFader> kvp in imageList[layer])
				kvp.Value.ShowGUI();

			// Show boxes: 
			for (int i = 0; i < boxList[layer].Count; i++)
				if (boxList[layer][i] != focusedBox &&
					boxList[layer][i] != dragInfo &&
					!boxList[layer][i].IsNotification)
					boxList[layer][i].ShowGUI();

			if (focusedBox != null && focusedBox.Settings.layerID == layer)
				focusedBox.ShowGUI();
			if (dragInfo != null && dragInfo.Settings.layerID == layer)
				dragInfo.ShowGUI();

			for (int i = 0; i < boxList[layer].Count; i++)
				if (boxList[layer][i].IsNotification)
					boxList[layer][i].ShowGUI();

			// Show tooltip:
			for (int i = 0; i < tooltipList[layer].Count; i++)
				if (tooltipList[layer][i] != dragInfo)
					tooltipList[layer][i].ShowGUI();          
		}

		// Add/Remove box: ------------------------------------------------------
		List<GUIBox>[] boxList;
		/// <summary>
		/// A controlable box is appended and focused while focus is not blocked. Any other box goes
		/// just below the focused box when that box is in the same layer, so it cannot cover it:
		/// [A, F] with F focused becomes [A, B, F]. Otherwise it is appended.
		/// </summary>
		public void AddBox(GUIBox box)
		{
			if (box.controlable && !focusBlocked)
			{
				boxList[box.Settings.layerID].Add(box);
				Focus = box;
			}
			else
				if (focusedBox != null && boxList[box.Settings.layerID].Contains(focusedBox))
				boxList[box.Settings.layerID].Insert(boxList[box.Settings.layerID].IndexOf(focusedBox), box);
			else
				boxList[box.Settings.layerID].Add(box);

			// Builds the box's UI object; this does nothing in the old UI.
			CreateBoxObject(box);
		}
		/// <summary>
		/// If the focused box is removed, focus is unblocked and handed to the topmost controlable
		/// box, searching from the highest layer. focusedBox is cleared directly first, so the
		/// removed box gets no FocusLost, and the null check stops the loop after the first
		/// handover.
		/// </summary>
		public void RemoveBox(GUIBox box)
		{
			boxList[box.Settings.layerID].Remove(box);

			if (Focus == box)
			{
				if (focusBlocked)
					focusBlocked = false;

				focusedBox = null;
				for (int i = boxList.Length - 1; i >= 0; i--)
					for (int j = boxList[i].Count - 1; j >= 0; j--)
						if (focusedBox == null && boxList[i][j].controlable)
							Focus = boxList[i][j];
			}

			if (dragInfo == box)
				dragInfo = null;
			// A notification box also leaves its handler's queue.
			if (box.IsNotification)
				box.NotificationHandler.RemoveNotification(box);
		}

		// Add/Remove tooltip: --------------------------------------------------
		List<GUIBox>[] tooltipList;
		/// <summary>
		/// Tooltip boxes live in their own lists: they are ticked and drawn but never hit-tested or
		/// focused.
		/// </summary>
		public void AddTooltip(GUIBox box)
		{
			tooltipList[box.Settings.layerID].Add(box);
			CreateBoxObject(box);
		}
		public void RemoveTooltip(GUIBox box)
		{
			tooltipList[box.Settings.layerID].Remove(box);

			if (dragInfo == box)
				dragInfo = null;
		}

		/// <summary>
		/// Brings the box to the top of its layer, then raises the focused box of the same layer
		/// again so it stays above. Null is ignored.
		/// </summary>
		public void ToForeground(GUIBox box)
		{
			if (box != null)
			{
				if (box.uiComponent != null)
					box.uiComponent.transform.SetAsLastSibling();

				boxList[box.Settings.layerID].Remove(box);
				boxList[box.Settings.layerID].Add(box);
				if (focusedBox != null && focusedBox.Settings.layerID == box.Settings.layerID)
				{
					if (focusedBox.uiComponent != null)
						focusedBox.uiComponent.transform.SetAsLastSibling();

					boxList[focusedBox.Settings.layerID].Remove(focusedBox);
					boxList[focusedBox.Settings.layerID].Add(focusedBox);
				}
			}
		}

		// Raycasting: ----------------------------------------------------------
		GUIBox			cursorOverBox;
		bool			isCursorOver = false;
		public bool		IsCursorOver
		{
			get { return isCursorOver; }
		}
		public GUIBox	CursorOverBox
		{
			get { return cursorOverBox; }
		}

		bool forceCursorOver = false;
		/// <summary>
		/// Setting true sets isCursorOver at once; setting false leaves it until the next
		/// UpdateCursorOver.
		/// </summary>
		public bool ForceCursorOver
		{
			get { return forceCursorOver; }
			set
			{
				if (forceCursorOver != value)
				{
					forceCursorOver = value;
					if (forceCursorOver)
						isCursorOver = true;
				}
			}
		}
		/// <summary>
		/// The cursor counts as over the GUI when forced, when the new UI reports the pointer over
		/// a UI object (if enabled), or when a box accepts it.
		/// </summary>
		public void UpdateCursorOver()
		{
			cursorOverBox = GetCursorOverBox(Maki.Control.MousePosition);

			if (forceCursorOver || (IsNewUI && settings.newUI.usePointerOverGameObject &&
				EventSystem != null && EventSystem.IsPointerOverGameObject()))
				isCursorOver = true;
			else
				isCursorOver = cursorOverBox != null;
		}
		/// <summary>
		/// Considers only visible boxes whose settings enable cursorOver and returns the topmost
		/// one containing the point.
		/// </summary>
		public GUIBox GetCursorOverBox(Vector2 point)
		{
			for (int i = boxList.Length - 1; i >= 0; i--)
			{
				Vector2 guiPoint = Maki.GUILayers.Get(i).GetPoint(point);
				for (int j = boxList[i].Count - 1; j >= 0; j--)
					if (!boxList[i][j].hidden &&
						boxList[i][j].Settings.cursorOver &&
						boxList[i][j].Content != null &&
						boxList[i][j].Content.InBox(guiPoint))
						return boxList[i][j];
			}
			return null;
		}

		/// <summary>
		/// With focus blocked only the focused box is tested. Otherwise every visible box with
		/// content is visited from the top: the first one inside whose CheckClick returns true
		/// consumes the click, boxes inside below it get no call, and boxes the point misses get
		/// OutOfBoxClick. The consuming box is raised if its content asked for it; returns whether
		/// any box consumed.
		/// </summary>
		public bool CheckClick(Vector2 point, float releasedAfter, ref bool clickConsumed)
		{
			bool toForeground = false;
			GUIBox consume = null;

			if (FocusBlocked)
			{
				if (Focus != null && !Focus.hidden && Focus.Content != null)
				{
					Vector2 guiPoint = Focus.GUILayer.GetPoint(point);
					if (Focus.Content.InBox(guiPoint))
					{
						if (consume == null && Focus.Content.CheckClick(guiPoint, releasedAfter, ref clickConsumed, ref toForeground))
							consume = Focus;
					}
					else
						Focus.Content.OutOfBoxClick(guiPoint);
				}
			}
			else
			{
				for (int i = boxList.Length - 1; i >= 0; i--)
				{
					Vector2 guiPoint = Maki.GUILayers.Get(i).GetPoint(point);
					for (int j = boxList[i].Count - 1; j >= 0; j--)
						if (!boxList[i][j].hidden && boxList[i][j].Content != null)
						{
							if (boxList[i][j].Content.InBox(guiPoint))
							{
								if (consume == null && boxList[i][j].Content.CheckClick(guiPoint, releasedAfter, ref clickConsumed, ref toForeground))
									consume = boxList[i][j];
							}
							else
								boxList[i][j].Content.OutOfBoxClick(guiPoint);
						}
				}
			}

			if (toForeground)
				ToForeground(consume);

			return consume != null;
		}

		/// <summary>
		/// Only the topmost box under the point is asked; if it declines, no drag starts, even on
		/// boxes below. clickPosition is kept in that layer's coordinates, matching the movement
		/// maths in Tick.
		/// </summary>
		public void CheckDragWindow(Vector2 pos)
		{
			for (int i = boxList.Length - 1; i >= 0; i--)
			{
				Vector2 guiPoint = Maki.GUILayers.Get(i).GetPoint(pos);
				for (int j = boxList[i].Count - 1; j >= 0; j--)
					if (!boxList[i][j].hidden && boxList[i][j].Content != null && boxList[i][j].Content.InBox(guiPoint))
					{
						if (boxList[i][j].Content.CheckDragWindow(guiPoint))
						{
							dragWindow = boxList[i][j];
							clickPosition = guiPoint;
						}
						return;
					}
			}

		}

		// Drag window: ---------------------------------------------------------
		GUIBox dragWindow;
		Vector2 clickPosition;

		// Cursor position: -----------------------------------------------------
		public void ClearCursor()
		{
			// Both fields are set again by the next camera raycast in Tick.
			cursorTransform = null;
			cursorContent = null;
		}
		Transform cursorTransform;
		public Transform CursorTransform
		{
			get { return cursorTransform; }
		}
		IContentSimple cursorContent;
		public IContentSimple CursorContent
		{
			get { return cursorContent; }
		}
		NotifyChanged updateHUDHandler;

		// HUD: -----------------------------------------------------------------
		public void RecreateHUDs()
		{
			if (Application.isPlaying)
				Maki.StartCoroutine(CreateHUDs());
		}
		/// <summary>
		/// Waits one frame before building the HUDs.
		/// </summary>
		IEnumerator CreateHUDs()
		{
			yield return null;
			Maki.HUDs.Create();
		}
		List<HUD> hudList;
		/// <summary>
		/// HUDs are matched by their settings' RealID.
		/// </summary>
		public bool IsHUDCalled(int hudID)
		{
			for (int i = 0; i < hudList.Count; i++)
				if (hudList[i].Settings.RealID == hudID)
					return true;
			return false;
		}
		public HUD GetHUD(int hudID)
		{
			for (int i = 0; i < hudList.Count; i++)
				if (hudList[i].Settings.RealID == hudID)
					return hudList[i];
			return null;
		}
		public void CallHUD(int hudID)
		{
			// Out-of-range and already called IDs are ignored, so each HUD ID appears at most once
			// in the list.
			if (hudID >= 0 && hudID < Maki.HUDs.Count && !IsHUDCalled(hudID))
				hudList.Add(new HUD(Maki.HUDs.Get(hudID)));
		}
		public void CloseHUD(int hudID)
		{
			// Closes and removes the first match only, then stops.
			if (hudID >= 0 && hudID < Maki.HUDs.Count)
			{
				for (int i = 0; i < hudList.Count; i++)
				{
					if (hudList[i].Settings.RealID == hudID)
					{
						hudList[i].CloseHUD();
						hudList.RemoveAt(i);
						return;
					}
				}
			}
		}

		// Image: ---------------------------------------------------------------
		Dictionary<int, ImageFader>[] imageList;
		/// <summary>
		/// A replaced fader has its object cleared before the new one takes its ID. The layer must
		/// be a valid index.
		/// </summary>
		public void AddImage(int layer, int id, ImageFader fader)
		{
			ImageFader last;
			if (imageList[layer].TryGetValue(id, out last))
			{
				last.ClearObject();
				imageList[layer][id] = fader;
			}
			else
				imageList[layer].Add(id, fader);
		}
		public ImageFader GetImage(int layer, int id)
		{
			ImageFader last;
			if (imageList[layer].TryGetValue(id, out last))
				return last;
			return null;
		}
		/// <summary>
		/// Missing IDs are ignored.
		/// </summary>
		public void RemoveImage(int layer, int id)
		{
			ImageFader last;
			if (imageList[layer].TryGetValue(id, out last))
			{
				last.ClearObject();
				imageList[layer].Remove(id);
			}
		}

		// New UI: --------------------------------------------------------------
		bool isNewUI = false;
		public bool IsNewUI
		{
			get { return isNewUI; }
		}
		GameObject[] layerObject;
		GameObject[] layerImageObject;
		public GameObject GetLayerObject(int index)
		{
			if (index >= 0 && index < layerObject.Length)
				return layerObject[index];
			return null;
		}
		public GameObject GetLayerImageObject(int index)
		{
			if (index >= 0 && index < layerImageObject.Length)
				return layerImageObject[index];
			return null;
		}
		Canvas canvas;
		public Canvas Canvas
		{
			get { return canvas; }
		}
		EventSystem eventSystem;
		/// <summary>
		/// Looks up or creates the event system on access, so reading it can create one.
		/// </summary>
		public EventSystem EventSystem
		{
			get
			{
				CheckEventSystem();
				return eventSystem;
			}
		}
		GameObject notificationObject;
		public GameObject NotificationLayer
		{
			get { return notificationObject; }
		}
		NewUIPool newUIPool;
		public NewUIPool NewUIPool
		{
			get { return newUIPool; }
		}
		/// <summary>
		/// Only for the new UI in screen space camera mode with an existing canvas. A found camera
		/// list is returned to the pool after the search. With nearPlaneOffset the distance is
		/// counted from the near clip plane: near 0.3 plus 1 gives 1.3.
		/// </summary>
		public void UpdateUICamera()
		{
			if (IsNewUI && settings.newUI.useScreenSpaceCamera && canvas != null)
			{
				Camera canvasCamera = null;
				if (settings.newUI.useMainCamera)
					canvasCamera = Maki.Game.Camera;
				else
				{
					List<GameObject> gameObjectList = settings.newUI.findCamera.Find(
						Vector3.zero, new DataCall());
					canvasCamera = ComponentHelper.GetInChildren<Camera>(gameObjectList);
					Maki.Pooling.GameObjectLists.Add(gameObjectList);
					if (canvasCamera == null && settings.newUI.mainCameraFallback)
						canvasCamera = Maki.Game.Camera;
				}

				canvas.worldCamera = canvasCamera;
				if (settings.newUI.nearPlaneOffset && canvasCamera != null)
					canvas.planeDistance = canvasCamera.nearClipPlane + settings.newUI.planeDistance;
				else
					canvas.planeDistance = settings.newUI.planeDistance;
			}
		}
		/// <summary>
		/// Runs only while no canvas exists, so repeated calls keep one canvas. Each GUI layer gets
		/// a layer object with an image child, and the screen fader object is created right after
		/// its layer's objects, or after all of them if no layer is flagged.
		/// </summary>
		void CreateCanvas()
		{
			if (GUISystemType.NewUI == settings.guiSystemType && canvas == null)
			{
				isNewUI = true;
				canvas = UIHelper.CreateCanvas();
				CheckEventSystem();
				newUIPool = new NewUIPool(canvas.gameObject);
				notificationObject = UIHelper.CreateLayer("Notifications", canvas.gameObject);
				layerObject = new GameObject[Maki.GUILayers.Count];
				layerImageObject = new GameObject[Maki.GUILayers.Count];
				for (int i = 0; i < layerObject.Length; i++)
				{
					layerObject[i] = UIHelper.CreateLayer(
						"Layer " + i + ": " + Maki.GUILayers.GetName(i),
						canvas.gameObject);
					layerImageObject[i] = UIHelper.CreateImageLayer("Images", layerObject[i]);
					if (screenFaderLayerID == i)
						Maki.ScreenFader.CreateObject(canvas.gameObject);
				}
				if (screenFaderLayerID == -1)
					Maki.ScreenFader.CreateObject(canvas.gameObject);
			}
		}
		/// <summary>
		/// An event system already in the scene is reused before a new one is created.
		/// </summary>
		void CheckEventSystem()
		{
			{
				if (eventSystem == null)
				{
					// Use already created event system:
					eventSystem = UnityEngine.Object.FindObjectOfType<EventSystem>();
					if (eventSystem == null)
						eventSystem = UIHelper.CreateEventSystem();
				}
			}
		}
		/// <summary>
		/// Parents the box's UI object to its layer object; only in the new UI.
		/// </summary>
		void CreateBoxObject(GUIBox box)
		{
			if (IsNewUI)
				UIHelper.CreateGUIBox(box, layerObject[box.Settings.layerID]);
		}

		// Screen fader: --------------------------------------------------------
		int screenFaderLayerID = -1;
	}
}
