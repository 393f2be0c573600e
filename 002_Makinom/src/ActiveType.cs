/*
 * Small option lists for active state, where an add button goes, animation clip values, the
 * animation system, application path roots, arrow button placement and asset bundle loading.
 */
namespace Makinom
{
	public enum ActiveType
	{
		Active,
		Inactive
	}

	public enum AddButtonType
	{
		None,
		First,
		Last
	}

	public enum AnimationClipValue
	{
		Length,
		Speed,
		NormalizedSpeed,
		Time,
		NormalizedTime,
		Weight
	}
	
	public enum AnimationSystem
	{
		Legacy,
		Mecanim,
		Custom
	}
	
	public enum ApplicationPathType
	{
		None,
		DataPath,
		PersistentDataPath,
		StreamingAssetsPath,
		TemporaryCachePath
	}
	
	public enum ArrowButtonPosition
	{
		Left,
		LeftRight,
		Right
	}
	
	public enum AssetBundleLoadType
	{
		LoadFromFile,
		LoadFromMemory
	}
}
