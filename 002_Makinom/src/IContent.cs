/*
 * Extends IContentSimple with a type ID and the simple content of that type.
 */
using UnityEngine;

namespace Makinom
{
	public interface IContent : IContentSimple
	{
		int TypeID { get; }
		IContentSimple TypeContent { get; }
	}
}
