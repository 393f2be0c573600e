/*
 * Drives the GUI boxes of one HUD at runtime, plus the editor data that configures it. The HUD
 * starts with one box and registers with its type-specific settings, which then supply its users.
 * ChangeUsers switches to an explicit user list instead and unregisters. UpdateUsers matches the
 * box count to the live users and gives each box's content its user. Each Tick decides visibility,
 * opens every box when the HUD first becomes visible, and closes them through CloseHUD when it
 * stops being visible. HUDSetting turns a legacy integer type into a type name and replaces the
 * type-specific settings object when the type changes, carrying the old data over.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Makinom {
    public class HUD {
        private HUDSetting settings;
        private Makinom.UI.GUIBaseLayout layout;
        /// <summary>
        /// After UpdateUsers runs, boxes[i] belongs to userObjects[i]; surplus boxes are always
        /// removed from the end.
        /// </summary>
        private List<GUIBox> boxes = new List<GUIBox>();

        /// <summary>
        /// True from the Tick that opened the boxes until CloseHUD; AddBox opens new boxes at once
        /// while it is set.
        /// </summary>
        private bool displaying = false;
        /// <summary>
        /// Set by CloseHUD and never cleared in this class, so ResetIndividual turns true once the
        /// HUD is closed and then shown again.
        /// </summary>
        private bool resetIndividual = false;

        public bool visible = true;

        private List<GameObject> userObjects = new List<GameObject>();

        private float searchTimeout = 0.0f;

        /// <summary>
        /// registered stops Register or Unregister from running twice in a row; customUserObjects
        /// is true while users come from ChangeUsers, and Register is skipped while it is true.
        /// </summary>
        private bool registered = false;
        private bool customUserObjects = false;

        public HUD(HUDSetting hs) {
            settings = hs;

            // The layout may be null, in which case boxes are placed through SetBoxOffset and
            // SetTargetObject instead.
            layout = settings.settings.GetLayout();

            // The HUD always owns at least this box, even before any user exists.
            AddBox();

            Register();
        }

        public HUDSetting Settings {
            get {
                return settings;
            }
        }

        public bool ResetIndividual {
            get {
                return displaying && resetIndividual;
            }
        }

        public float SearchTimeout {
            get {
                return searchTimeout;
            }
            set {
                searchTimeout = value;
            }
        }

        public bool CustomUserObjects {
            get {
                return customUserObjects;
            }
            set {
                customUserObjects = value;
            }
        }

        public List<GameObject> UserObjects {
            get {
                return userObjects;
            }
        }

        /// <summary>
        /// Builds a box from guiBoxID that can take neither control nor focus, gives it new content
        /// from the type settings and the shared layout, and appends it.
        /// </summary>
        private void AddBox() {
            GUIBox tmpB = Maki.GUIBoxes.Create(settings.guiBoxID);

            tmpB.inPause = true;

            tmpB.controlable = false;
            tmpB.focusable = false;

            tmpB.Content = settings.settings.Create(settings);

            tmpB.Layout = layout;

            boxes.Add(tmpB);

            // A box added while the HUD is showing, for example by UpdateUsers, is reset and
            // opened here; otherwise it would stay closed until the next open.
            if(displaying) {
                tmpB.Reset();
                tmpB.InitIn();
            }
        }

        public void Register() {
            // Registers only when users are not supplied explicitly and the HUD is not already
            // registered, so the type settings see this HUD once.
            if(!customUserObjects && !registered) {
                registered = true;
                settings.settings.Register(this);
            }
        }

        public void Unregister() {
            if(registered) {
                registered = false;
                settings.settings.Unregister(this);
            }
        }

        public bool IsUser(GameObject gameObject) {
            return userObjects.Contains(gameObject);
        }

        /// <summary>
        /// Clear hands user tracking back to the type settings by registering again. Every other
        /// change type needs a non-null user, unregisters, and switches to the explicit list.
        /// </summary>
        public void ChangeUsers(GameObject user, ListChangeType changeType) {
            if(ListChangeType.Clear == changeType) {
                userObjects.Clear();

                customUserObjects = false;

                Register();

                UpdateUsers();

                // UpdateUsers may have trimmed the boxes down to zero; AddBoxNoUser adds one box
                // after the update so the HUD still has something to show.
                if(settings.settings.AddBoxNoUser) {
                    AddBox();
                }
            } else if(user != null) {
                Unregister();

                customUserObjects = true;

                if(ListChangeType.Set == changeType) {
                    userObjects.Clear();
                    userObjects.Add(user);
                } else if(ListChangeType.Add == changeType) {
                    // Add ignores a user that is already listed, and Remove ignores one that is
                    // absent.
                    if(!userObjects.Contains(user)) {
                        userObjects.Add(user);
                    }
                } else if(ListChangeType.Remove == changeType) {
                    if(userObjects.Contains(user)) {
                        userObjects.Remove(user);
                    }
                }

                UpdateUsers();
            }
        }

        /// <summary>
        /// Set copies the list as it stands, including any null entries, which UpdateUsers later
        /// drops if it is enabled; Add and Remove skip null entries.
        /// </summary>
        public void ChangeUsers(List<GameObject> list, ListChangeType changeType) {
            if(ListChangeType.Clear == changeType) {
                userObjects.Clear();
                
                customUserObjects = false;

                Register();

                UpdateUsers();

                if(settings.settings.AddBoxNoUser) {
                    AddBox();
                }
            } else {
                Unregister();

                customUserObjects = true;

                if(ListChangeType.Set == changeType) {
                    userObjects.Clear();
                    userObjects.AddRange(list);
                } else if(ListChangeType.Add == changeType) {
                    for(int i = 0; i < list.Count; ++i) {
                        if(list[i] != null && !userObjects.Contains(list[i])) {
                            userObjects.Add(list[i]);
                        }
                    }
                } else if(ListChangeType.Remove == changeType) {
                    for(int i = 0; i < list.Count; ++i) {
                        if(list[i] != null && userObjects.Contains(list[i])) {
                            userObjects.Remove(list[i]);
                        }
                    }
                }

                UpdateUsers();
            }
        }

        /// <summary>
        /// Does nothing unless the type settings enable UpdateUsers.
        /// </summary>
        public void UpdateUsers() {
            if(settings.settings.UpdateUsers) {
                for(int i = 0; i < userObjects.Count; ++i) {
                    if(userObjects[i] == null || !userObjects[i].activeInHierarchy) {
                        // Decrementing i makes the element that moved into slot i get checked
                        // next: with [A, null, B], removing at 1 sets i to 0, the loop raises it
                        // to 1, and B is checked.
                        userObjects.RemoveAt(i--);
                    }
                }

                // With 3 boxes and 1 user, i runs 2 then 1, removing both boxes and leaving box 0;
                // boxes that are showing are closed first.
                if(userObjects.Count < boxes.Count) {
                    for(int i = boxes.Count - 1; i > userObjects.Count - 1; --i) {
                        if(displaying) {
                            boxes[i].InitOut();
                        }

                        boxes.RemoveAt(i);
                    }
                } else if(userObjects.Count > boxes.Count) {
                    // AddBox grows boxes.Count, but i counts from the old size, so 1 box and 3
                    // users gives i = 1 and 2, which adds two boxes.
                    for(int i = boxes.Count; i < userObjects.Count; ++i) {
                        AddBox();
                    }
                }

                for(int i = 0; i < userObjects.Count; ++i) {
                    ((BaseHUDContent)boxes[i].Content).User = userObjects[i];

                    // Without a layout, the type settings place each box and get the previous box
                    // as a reference; the first box gets null.
                    if(layout == null) {
                        settings.settings.SetBoxOffset(this, i, boxes[i], i > 0 ? boxes[i - 1] : null, userObjects[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Calls UpdateUsers once, and only if at least one user has been destroyed or is inactive
        /// in the hierarchy.
        /// </summary>
        public void CheckUserUpdate() {
            for(int i = 0; i < userObjects.Count; ++i) {
                if(userObjects[i] == null || !userObjects[i].activeInHierarchy) {
                    UpdateUsers();

                    return;
                }
            }
        }

        public void PlayerChanged() {
            settings.settings.PlayerChanged(this);
        }

        public void GlobalSelectedDataChanged() {
            settings.settings.GlobalSelectedDataChanged(this);
        }

        /// <summary>
        /// Applies only without a layout, and gives every box the same object and offset.
        /// </summary>
        public void SetTargetObject(GameObject gameObject, Vector3 offset) {
            if(layout == null) {
                for(int i = 0; i < boxes.Count; ++i) {
                    boxes[i].BaseOffset = offset;
                    boxes[i].AtObject = gameObject;
                }
            }
        }

        public void CheckCursorOver() {
            for(int i = 0; i < boxes.Count; ++i) {
                // A box stays visible only when its target object shares a root transform with the
                // object under the cursor; a missing target or cursor object hides it.
                boxes[i].hidden = boxes[i].AtObject == null || Maki.GUI.CursorTransform == null || boxes[i].AtObject.transform.root != Maki.GUI.CursorTransform.root;
            }
        }
        
        public void ControlTick() {
            for(int i = 0; i < boxes.Count; ++i) {
                if(!boxes[i].hidden) {
                    ((ControlHUDContent)boxes[i].Content).ControlTick();
                }
            }
        }

        public void Tick() {
            // One DataCall per tick is shared by IsVisible and by the TickVisible or TickInvisible
            // call that follows.
            DataCall dataCall = new DataCall();

            // Because && short-circuits, IsVisible is evaluated only when the HUD is visible,
            // toggled on and not blocked.
            if(visible && settings.Toggle && !settings.Blocked && settings.settings.IsVisible(this, dataCall)) {
                settings.settings.CheckCursorOver(this);

                // Boxes are reset and opened only on the change from hidden to displayed, not on
                // every visible tick.
                if(!displaying) {
                    displaying = true;

                    for(int i = 0; i < boxes.Count; ++i) {
                        boxes[i].Reset();
                        boxes[i].InitIn();
                    }
                }

                settings.settings.TickVisible(this, dataCall);
            } else {
                // Runs on every invisible tick, even when the boxes are already closed.
                settings.settings.TickInvisible(this, dataCall);

                if(displaying) {
                    CloseHUD();
                }
            }
        }

        public void CloseHUD() {
            displaying = false;
            resetIndividual = true;

            // Boxes stay in the list after InitOut, so the next displaying Tick reopens the same
            // boxes.
            for(int i = 0; i < boxes.Count; ++i) {
                boxes[i].InitOut();
            }
        }
    }

    /// <summary>
    /// Editor-configured data for one HUD; the settings field must always be an instance of the
    /// class named by type.
    /// </summary>
    public class HUDSetting: BaseIndexData {
        [EditorHelpAttribute("Name", "The name of the HUD.", "")]
        [EditorInfoAttribute("HUD Settings", "Set the name and base settings of the HUD.", "", expandWidth = true)]
        public string name = "";
        [EditorHelpAttribute("GUI Box", "Select the GUI box that will be used to display this HUD.", "")]
        [EditorInfoAttribute(DataType.GUIBoxID, separator = true)]
        public int guiBoxID = 0;
        [EditorHelpAttribute("HUD Type", "Select the type of this HUD:", "")]
        [EditorInfoAttribute(separator = true, settingBaseType = typeof(Makinom.UI.BaseHUDSetting), settingAutoSetup = "settings")]
        public string type = typeof(Makinom.UI.InformationHUDSetting).ToString();
        [EditorHelpAttribute("Display Empty Elements", "Empty HUD elements will be displayed.\nIf disabled, empty HUD elements will be hidden.", "")]
        public bool emptyElements = false;
        [EditorHelpAttribute("Hide Empty HUD", "Hide this HUD if it doesn't have anything to display.", "")]
        public bool hideEmptyHUD = false;
        [EditorHelpAttribute("Auto Display", "This HUD will be displayed automatically when the game is started or loaded.\nIf disabled, you can call this HUD in schematics.", "")]
        public bool autoDisplay = false;
        [EditorHelpAttribute("Click To Foreground", "Clicking on the HUD will bring it to the foreground in the GUI layer of the used GUI box.\nPlease note that the focused GUI box (if in the same layer) will still be in front of this GUI box.", "")]
        public bool clickToForeground = false;
        [EditorHelpAttribute("Update By Selected Object", "This HUD will be updated when the selected object changes.", "")]
        public bool updateBySelectedObject = false;

        [EditorInfoAttribute(separator = true, titleLabel = "Toggle Key")]
        public ToggleKeySetting toggleKey = new ToggleKeySetting();
        [EditorInfoAttribute(endFoldout = true)]
        [EditorLayoutAttribute("toggleKey.useKey", true, endCheckGroup = true)]
        public InputID inputID = new InputID();
        public Makinom.UI.BaseHUDSetting settings = new Makinom.UI.InformationHUDSetting();

        private bool blocked = false;
        /// <summary>
        /// Toggle state starts as true; SetInitialToggleState overwrites it with the toggle key's
        /// configured start state.
        /// </summary>
        private bool toggleState = true;

        public HUDSetting() { }

        public HUDSetting(string n) {
            name = n;
        }

        public override void SetData(DataObject data) {
            base.SetData(data);

            if(data.Contains<bool>("useKey")) {
                toggleKey.SetData(data);
            }

            // Maps the integer type in data to a type name: 0 to 3 map to information,
            // interaction, control and tooltip; any other value leaves type unchanged.
            if(data.Contains<int>("type")) {
                int t = 0;

                data.Get<int>("type", ref t);

                if(t == 0) {
                    type = typeof(Makinom.UI.InformationHUDSetting).ToString();
                } else if(t == 1) {
                    type = typeof(Makinom.UI.InteractionHUDSetting).ToString();
                } else if(t == 2) {
                    type = typeof(Makinom.UI.ControlHUDSetting).ToString();
                } else if(t == 3) {
                    type = typeof(Makinom.UI.TooltipHUDSetting).ToString();
                }

                // Must run before settings.SetData so the data goes into an object whose class
                // matches the new type.
                EditorAutoSetup("settings");

                settings.SetData(data);
            }
        }

        /// <summary>
        /// Ignores fieldName. When the class does not match type, it exports the current data,
        /// creates the named class by reflection and imports the data into it.
        /// </summary>
        public override void EditorAutoSetup(string fieldName) {
            if(!settings.IsType(type)) {
                DataObject old = settings.GetData();

                object newOne = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(Makinom.UI.BaseHUDSetting));

                if(newOne is Makinom.UI.BaseHUDSetting) {
                    settings = ((Makinom.UI.BaseHUDSetting)newOne);
                    settings.SetData(old);
                } else {
                    // If reflection did not give a BaseHUDSetting, falls back to the information
                    // HUD and rewrites type so the two match again.
                    settings = new Makinom.UI.InformationHUDSetting();
                    settings.SetData(old);

                    type = settings.GetType().ToString();
                }

                settings.EditorTypeChangeCheck();
            }
        }

        public override string Name {
            get {
                return name;
            }
        }

        public bool Blocked {
            get {
                return blocked;
            }
            set {
                blocked = value;
            }
        }

        public bool Toggle {
            get {
                return toggleState;
            }
            set {
                toggleState = value;
            }
        }

        public void SetInitialToggleState() {
            toggleState = toggleKey.toggleStartState;
        }

        public void CheckToggleKey() {
            // Passes the player's game object for both arguments and updates toggleState in place
            // through ref.
            toggleKey.GetToggleState(ref toggleState, inputID.GetInputID(Maki.Game.Player.GameObject, Maki.Game.Player.GameObject));
        }
    }
}
