/*
 * Settings for a HUD that shows information such as game time or variables, once for each user
 * game object. The user mode decides where users come from: none, the player, a key in the global
 * selected data, or a timed object search around the player. Register hooks the player or
 * selected-data change event and fills the users at once. TickVisible repeats the search on a
 * countdown. SetBoxOffset places each user's box either at the user's object or chained to the
 * previous box.
 */
namespace Makinom.UI
{
	using Makinom;
	using Makinom.UI;
	using UnityEngine;

	[EditorSettingInfo("Information", "Displays information, e.g. game time, variables, etc.")]
	public class InformationHUDSetting : BaseHUDSetting
	{
		[EditorHelp("Display Empty Elements", "Empty HUD elements will be displayed.\nIf disabled, empty HUD elements will be hidden.", "")]
		[EditorInfo("Information Settings", "Define the settings for this 'Information' HUD.", "")]
		public bool emptyElements = false;

		[EditorHelp("Hide Empty HUD", "Hide this HUD if it doesn't have anything to display.", "")]
		public bool hideEmptyHUD = false;

		[EditorHelp("User", "Select which game object is the user of this HUD:\n- None: No user.\n- Player: The player.\n- Selected Data: Game objects stored in the global selected data.\n- Find Objects: Search for game objects, range is based on the player's position.\nThe HUD will be displayed for each user game object.", "")]
		[EditorInfo(separator = true, titleLabel = "HUD User")]
		public HUDUser user = HUDUser.None;

		/// <summary>
		/// Used only when the user mode is SelectedData, to fetch the game objects stored under
		/// this key.
		/// </summary>
		[EditorInfo(expandWidth = true)]
		[EditorHelp("Data Key", "The key used to store the game objects in the global selected data.\nYou can store multiple sets of different data by using different keys.", "")]
		[EditorLayout("user", HUDUser.SelectedData, endCheckGroup = true)]
		public string dataKey = "";


		/// <summary>
		/// The countdown itself lives on the HUD instance; this value only resets it after each
		/// search.
		/// </summary>
		[EditorHelp("Search Timeout (s)", "The time in seconds between searching game objects.", "")]
		[EditorLimit(0f, false)]
		[EditorLayout("user", HUDUser.FindObjects)]
		public float searchTimeout = 1f;

		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public FindObjectSetting findObject;


		[EditorHelp("Use GUI Layout", "Uses a defined GUI layout to place the GUI box, ignores the position and anchor of the used GUI box.", "")]
		[EditorInfo(separator = true)]
		public bool useLayout = false;


		[EditorHelp("Display at Object", "Display the HUD at the position of the game object.", "")]
		[EditorInfo(separator = true)]
		[EditorLayout(elseCheckGroup = true)]
		public bool atObject = false;

		[EditorHelp("Child Object", "A child object of the game object is used.\nLeave empty if you don't want to use a child object.", "")]
		[EditorInfo(expandWidth = true)]
		[EditorLayout("atObject", true)]
		public string childName = "";


		[EditorHelp("Cursor Over", "The HUD is only displayed when the cursor is over the user's game object.", "")]
		[EditorLayout(endCheckGroup = true)]
		public bool cursorOver = false;


		[EditorHelp("Offset", "The offset to the previous HUD's GUI box when displaying this HUD for multiple game objects.\nWhen using 'At Object', the offset is to the position of the game object.", "")]
		public Vector2 offset = Vector2.zero;

		[EditorHelp("Relative To", "Select the corner of the GUI box an additional HUD's position will be relative to.", "")]
		[EditorInfo(endFoldout = true)]
		[EditorLayout("atObject", false, endCheckGroup = true, endGroups = 2)]
		public TextAnchor relativeTo = TextAnchor.UpperLeft;

		[EditorInfo("Display Conditions", "Define when this HUD will be displayed.", "", titleLabel = "Game State Condition")]
		public GameStateCondition gameState = new GameStateCondition();

		[EditorInfo(separator = true, titleLabel = "Variable Conditions", endFoldout = true)]
		public VariableCondition variableCondition = new VariableCondition();

		[EditorLayout("useLayout", true, autoInit = true)]
		public GUILayoutSelection layout;

		public HUDImageSettings image = new HUDImageSettings();

		[EditorArray(false, "Add Information Element", "Adds an information element to this HUD.", "", "Remove", "Removes this information element.", "", foldout = true, isMove = true, isCopy = true,
			foldoutText = new string[] { "Information Element", "Set the position, size, content and background image of this element.", "" })]
		public InformationHUDElement[] element = new InformationHUDElement[0];


		public InformationHUDSetting()
		{}

		public InformationHUDSetting(DataObject data)
		{
			SetData(data);
		}


		/// <summary>
		/// An older "objectKey" entry is copied into dataKey before the image and element data are
		/// read.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<string>("objectKey") == true) {
				data.Get<string>("objectKey", ref dataKey);
			}

			if (data.Contains<bool>("showBackground") == true) {
				image.SetData(data);
			}


			if (data.ContainsArray<DataObject>("infoElement") == true) {


				DataObject[] elements = data.GetFileArray("infoElement");

				if (elements != null) {

					// One element is created per stored entry, in order; a missing or null array
					// keeps the existing elements.
					element = new InformationHUDElement[elements.Length];

					for (int i = 0; i < element.Length; i++) {
						element[i] = new InformationHUDElement();
						element[i].SetData(elements[i]);
					}
				}
			}
		}


		public override GUIBoxContent Create(HUDSetting hud)
		{
			return new InformationHUDContent(hud, this);
		}

		public override BaseHUDElement[] Elements {
			get {
				return element;
			}
		}

		public override HUDImageSettings Image {
			get {
				return image;
			}
		}

		public override bool EmptyElements {
			get {
				return emptyElements;
			}
		}


		/// <summary>
		/// Only a HUD without users needs a box added with no user game object.
		/// </summary>
		public override bool AddBoxNoUser {
			get {
				return user == HUDUser.None;
			}
		}

		public override bool UpdateUsers {
			get {
				return true;
			}
		}


		/// <summary>
		/// The handler is called once right after subscribing, so the user list is filled without
		/// waiting for the first change event.
		/// </summary>
		public override void Register(HUD hud)
		{
			if (HUDUser.Player == user) {
				Maki.Game.Player.Changed += hud.PlayerChanged;
				hud.PlayerChanged();
			}
			else if (HUDUser.SelectedData == user) {
				Maki.Game.SelectedData.DataChanged += hud.GlobalSelectedDataChanged;
				hud.GlobalSelectedDataChanged();
			}
		}

		/// <summary>
		/// Detaches based on the current user mode, so it must run with the same mode as Register
		/// for the matching event to be removed.
		/// </summary>
		public override void Unregister(HUD hud)
		{
			if (HUDUser.Player == user) {
				Maki.Game.Player.Changed -= hud.PlayerChanged;
			}
			else if (HUDUser.SelectedData == user) {
				Maki.Game.SelectedData.DataChanged -= hud.GlobalSelectedDataChanged;
			}
		}


		public override void TickVisible(HUD hud, DataCall call)
		{
			// The search runs only in FindObjects mode and only when the HUD has no custom users
			// set from elsewhere.
			if (hud.CustomUserObjects == false && HUDUser.FindObjects == user) {

				// The countdown drops by frame time; with a 1 second timeout at 60 frames per
				// second, a search happens about every 60 frames.
				hud.SearchTimeout -= Time.deltaTime;

				if (hud.SearchTimeout <= 0f) {

					hud.UserObjects.Clear();
					// Searches around the player's position, or around the world origin when there
					// is no player object.
					findObject.Find(Maki.Game.Player.GameObject != null ? Maki.Game.Player.GameObject.transform.position : Vector3.zero, call, hud.UserObjects);
					hud.UpdateUsers();

					// The countdown is reset only after a search, so a timeout of 0 searches on
					// every visible tick.
					hud.SearchTimeout = searchTimeout;
				}
				else {
					hud.CheckUserUpdate();
				}
			}
			else {
				hud.CheckUserUpdate();
			}
		}

		public override void PlayerChanged(HUD hud)
		{
			// The list is cleared first, so the player becomes the only user, even when the player
			// object is null.
			hud.UserObjects.Clear();
			hud.UserObjects.Add(Maki.Game.Player.GameObject);
			hud.UpdateUsers();
		}

		public override void GlobalSelectedDataChanged(HUD hud)
		{
			hud.UserObjects.Clear();
			// Replaces all users with the objects stored under dataKey.
			hud.UserObjects.AddRange(Maki.Game.SelectedData.GetGameObjects(dataKey));
			hud.UpdateUsers();
		}


		public override bool IsVisible(HUD instance, DataCall call)
		{
			return gameState.Check() == true && variableCondition.CheckVariables(call) == true;
		}


		public override GUIBaseLayout GetLayout()
		{
			if (useLayout == true) {
				return layout.GetScreen();
			}

			return null;
		}

		/// <summary>
		/// Each box is placed by its index in the user order; previousBox is null for the first
		/// box.
		/// </summary>
		public override void SetBoxOffset(HUD hud, int index, GUIBox box, GUIBox previousBox, GameObject user)
		{
			// At the user's object, the offset is applied to the object's position, using the
			// named child when one is found.
			if (atObject == true) {
				box.BaseOffset = offset;
				box.AtObject = TransformHelper.GetChildObject(childName, user);
			}
			else {
				if (previousBox != null) {
					box.BaseOffset = offset;
					// Each later box is chained to the previous box's relativeTo corner and
					// shifted by the offset.
					box.SetRelativeTo(previousBox, relativeTo);
				}
				else {
					// The first box clears any offset, target object and relation left from an
					// earlier placement.
					box.BaseOffset = Vector2.zero;
					box.AtObject = null;
					box.SetRelativeTo(null, TextAnchor.UpperLeft);
				}
			}
		}

		public override void CheckCursorOver(HUD hud)
		{
			// The cursor check only applies when boxes follow objects and cursorOver is enabled.
			if (atObject == true && cursorOver == true) {
				hud.CheckCursorOver();
			}
		}
	}
}
