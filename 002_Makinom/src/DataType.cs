/*
 * The kinds of project data: each settings list (game states, input keys, GUI boxes, ...) and
 * each kind of entry in them, which settings classes return as their type and editor popups use
 * to select an entry by ID, plus the kinds of plain values (int, string, language texts) editor
 * fields hold. Several kinds are named more than one way by the settings (e.g. AnimationTemplate
 * and Animation_Template).
 */
namespace Makinom
{
	public enum DataType
	{
		// plain values
		Int,
		Int32,
		String,
		String_Lang,
		Layer,
		Property,
		Prefab,
		Template,
		EditorDataConstructor,
		IDRadioGrid,
		IntSelectionSelf,

		// languages
		Language,
		LanguageID,
		LanguageElement,
		ChoiceLanguageContent,
		TextImageDescriptionContent,

		// game states
		GameState,
		GameStateCondition,
		GameStateConditionTemplate,
		GameState_Condition_Template,

		// input keys
		Input,
		InputID,
		InputKey,
		InputKeyID,
		InputKeyList,
		InputKeys,

		// audio
		SoundType,
		SoundSet,
		SoundTemplate,
		Sound_Template,
		GameObjectSound,
		MusicClip,
		MusicClipsSettings,

		// portraits
		PortraitType,
		PortraitTypes,
		ActorPortraitField,
		ActorPortraitPopup,

		// templates
		AnimationTemplate,
		Animation_Template,
		VariableTemplates,
		VariableConditionTemplate,
		Variable_Condition_Template,
		VariableChange,
		VariableChangeTemplate,
		Variable_Change_Template,

		// formulas
		Formula,
		Formulas,
		FormulaList,
		FormulaType,
		FormulaTypes,

		// machines
		MachineType,
		InteractionMachineTypeID,
		MachineTemplate,
		Machine_Template,
		MachineTemplateSelector,
		GlobalMachine,
		GlobalMachines,
		GlobalMachineSelector,

		// scene
		CameraPosition,
		CameraPositionsSettings,
		SceneObject,
		SceneObjectsSettings,
		SceneObjectType,
		SceneObjectTypesSettings,
		Pool,
		Pools,

		// UI
		GUILayer,
		GUILayerSettings,
		GUILayout,
		GUILayoutsSettings,
		GUIBox,
		GUIBoxID,
		GUIBoxSingle,
		GUIBoxes,
		HUD,
		HUDs,
		HUDSettingField,

		// plugins
		Plugin
	}
}
