/*
 * Read-only display data for content: an ID, full and short names, a description, an icon text
 * code, an icon texture and a GUIContent.
 */
using UnityEngine;

namespace Makinom
{
	public interface IContentSimple
	{
		int ID { get; }
		string Name { get; }
		string ShortName { get; }
		string Description { get; }
		string IconTextCode { get; }
		Texture Icon { get; }
		GUIContent GUIContent { get; }
	}
}
