// Stand-in for the newer version's 25 kinds of data asset and their data: plain asset types over MakinomGenericAsset<V>; written from 004's calls.
namespace GamingIsLove.Makinom
{
	/// <summary>
	/// These data classes carry no fields of their own in this stub, unlike Makinom's, which hold
	/// the settings of each kind of data.
	/// </summary>
	public class Language : BaseIndexData { }
	public class GameState : BaseIndexData { }
	public class GameStateConditionTemplate : BaseIndexData { }
	public class InputKey : BaseIndexData { }
	public class SoundType : BaseIndexData { }
	public class SoundTemplate : BaseIndexData { }
	public class PortraitType : BaseIndexData { }
	public class AnimationTemplate : BaseIndexData { }
	public class VariableConditionTemplate : BaseIndexData { }
	public class VariableChangeTemplate : BaseIndexData { }
	public class FormulaType : BaseIndexData { }
	public class Formula : BaseIndexData { }
	public class MachineTypeSetting : BaseIndexData { }
	public class MachineTemplate : BaseIndexData { }
	public class CameraPosition : BaseIndexData { }
	public class MusicClipSetting : BaseIndexData { }
	public class GlobalMachine : BaseIndexData { }
	public class SceneObjectType : BaseIndexData { }
	public class SceneObject : BaseIndexData { }
	public class PoolSetting : BaseIndexData { }
	public class UILayerSetting : BaseIndexData { }
	public class UILayoutSetting : BaseIndexData { }
	public class UIBoxSetting : BaseIndexData { }
	public class HUDSetting : BaseIndexData { }
	public class PluginSetting : BaseIndexData { }

	public class LanguageAsset : MakinomGenericAsset<Language> { }
	public class GameStateAsset : MakinomGenericAsset<GameState> { }
	public class GameStateConditionTemplateAsset : MakinomGenericAsset<GameStateConditionTemplate> { }
	public class InputKeyAsset : MakinomGenericAsset<InputKey> { }
	public class SoundTypeAsset : MakinomGenericAsset<SoundType> { }
	public class SoundTemplateAsset : MakinomGenericAsset<SoundTemplate> { }
	public class PortraitTypeAsset : MakinomGenericAsset<PortraitType> { }
	public class AnimationTemplateAsset : MakinomGenericAsset<AnimationTemplate> { }
	public class VariableConditionTemplateAsset : MakinomGenericAsset<VariableConditionTemplate> { }
	public class VariableChangeTemplateAsset : MakinomGenericAsset<VariableChangeTemplate> { }
	public class FormulaTypeAsset : MakinomGenericAsset<FormulaType> { }
	public class FormulaAsset : MakinomGenericAsset<Formula> { }
	public class MachineTypeAsset : MakinomGenericAsset<MachineTypeSetting> { }
	public class MachineTemplateAsset : MakinomGenericAsset<MachineTemplate> { }
	public class CameraPositionAsset : MakinomGenericAsset<CameraPosition> { }
	public class MusicClipAsset : MakinomGenericAsset<MusicClipSetting> { }
	public class GlobalMachineAsset : MakinomGenericAsset<GlobalMachine> { }
	public class SceneObjectTypeAsset : MakinomGenericAsset<SceneObjectType> { }
	public class SceneObjectAsset : MakinomGenericAsset<SceneObject> { }
	public class PoolAsset : MakinomGenericAsset<PoolSetting> { }
	public class UILayerAsset : MakinomGenericAsset<UILayerSetting> { }
	public class UILayoutAsset : MakinomGenericAsset<UILayoutSetting> { }
	public class UIBoxAsset : MakinomGenericAsset<UIBoxSetting> { }
	public class HUDAsset : MakinomGenericAsset<HUDSetting> { }
	public class PluginAsset : MakinomGenericAsset<PluginSetting> { }
}
