/*
 * Anything that can store its settings in a data object and read them back from one: the data
 * classes (BaseData) and the few settings structs.
 */
namespace Makinom
{
	public interface IBaseData
	{
		/// <summary>
		/// The settings as a data object.
		/// </summary>
		DataObject GetData();

		/// <summary>
		/// Reads the settings from a data object.
		/// </summary>
		void SetData(DataObject data);

		/// <summary>
		/// Brings the field named fieldName in line with the settings that decide its class
		/// (e.g. a type name), after those were changed.
		/// </summary>
		void EditorAutoSetup(string fieldName);
	}
}
