/*
 * Base of the swappable settings classes that a string field names by type (e.g. FloatValue's
 * type and settings). The type string is the class's full name as Type.ToString() gives it, or
 * for a generic class the name of its generic definition (ReflectionTypeHandler.GetGenericTypeName).
 */
using System;

namespace Makinom
{
	public abstract class BaseTypeData : BaseData
	{
		public BaseTypeData()
		{
		}

		/// <summary>
		/// Whether this object is of the class the type string names.
		/// </summary>
		public virtual bool IsType(string type)
		{
			return ReflectionTypeHandler.IsTypeName(this.GetType(), type);
		}
	}
}
