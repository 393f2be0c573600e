/*
 * The value sources a schematic string was stored with in older data (as an int), numbered from
 * Value at 0 to SelectedDataVariableList at 13. SchematicString_BaseType.UpdateEnumToType maps them
 * to the current type classes.
 */
namespace Makinom
{
	public enum SchematicStringType
	{
		Value = 0,
		LocalVariable,
		GlobalVariable,
		ObjectVariable,
		ObjectIDVariable,
		LocalVariableList,
		GlobalVariableList,
		ObjectVariableList,
		ObjectIDVariableList,
		PlayerPrefs,
		GameObjectName,
		GameObjectTag,
		SelectedDataVariable,
		SelectedDataVariableList
	}
}
