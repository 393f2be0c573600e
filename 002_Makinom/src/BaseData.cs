/*
 * Base of the project's data classes. GetData writes every public instance field into a data
 * object under the field's name and SetData reads them back (see DataSerializer for the rules):
 * a key missing from the data leaves the field as it is. Subclasses override SetData to read
 * older forms of their data after calling the base, and EditorAutoSetup to create the class a
 * type name field asks for.
 */
using System;

namespace Makinom
{
	public abstract class BaseData : IBaseData
	{
		public BaseData()
		{
		}

		/// <summary>
		/// The public fields of this object as a data object.
		/// </summary>
		public virtual DataObject GetData()
		{
			return DataSerializer.GetDataObject(this);
		}

		/// <summary>
		/// Reads the public fields of this object from the data object; fields without a value in
		/// the data keep their value.
		/// </summary>
		public virtual void SetData(DataObject data)
		{
			DataSerializer.SetDataObject(data, this);
		}

		/// <summary>
		/// Called after a field that names the class of another field (EditorInfo's
		/// settingAutoSetup) was read, with the name of that other field. Does nothing here.
		/// </summary>
		public virtual void EditorAutoSetup(string fieldName)
		{
		}
	}
}
