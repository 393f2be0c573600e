/*
 * Gives index-checked lookups of an entry's short name, description and icon for any list of
 * language data.
 */
using UnityEngine;
using System;
using Makinom.UI;

namespace Makinom
{
	public abstract class BaseLanguageSettings<T> : BaseListSettings<T> where T:BaseLanguageData
	{
		public virtual string GetShortName(int index)
		{
			if(index >= 0 && index < data.Length) return data[index].ShortName;
			// An index outside the list returns a text instead of throwing, e.g. index 5 on a
			// three-entry list gives the list's Type followed by "(5) not found".
			return Type+"("+index+") not found";
		}
		
		public virtual string GetDescription(int index)
		{
			if(index >= 0 && index < data.Length) return data[index].Description;
			return Type+"("+index+") not found";
		}
		
		public virtual Texture GetIcon(int index)
		{
			Texture icon = null;
			if(index >= 0 && index < data.Length)
			{
				int lang = Maki.Game.Language;
				icon = data[index].Icon;
				if(icon == null && lang != 0) icon = data[index].Icon;
			}
			return icon;
		}
	}
}
