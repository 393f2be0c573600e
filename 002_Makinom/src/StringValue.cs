/*
 * A string setting that gets its text from a swappable source type named by the type string. It
 * follows the same rules as FloatValue for reading data and swapping the source. The value is
 * returned as the source gives it, with no post-processing.
 */
using UnityEngine;
using System;
using Makinom;

namespace Makinom
{
	[HighlightSettingsAttribute (0)]
    [Serializable]
    public class StringValue : BaseData, ICustomVisualization
    {
		[EditorHelpAttribute("String Type", "Select where the string value comes from:", "")]
		[EditorInfoAttribute (settingBaseType = typeof(StringValue_BaseType), settingAutoSetup = "settings", noHorizontal = true, hideName=true, setWidth=true, fieldWidth=150, hide=true)]
        public string type = typeof(StringValue_ValueType).ToString ();

        public StringValue_BaseType settings = new StringValue_ValueType ();

		public StringValue ()
		{
		}
		
		public StringValue (string value)
		{
			type = typeof (StringValue_ValueType).ToString ();
			settings = new StringValue_ValueType (value);
		}
        
        public override void SetData(DataObject data)
		{
			base.SetData (data);
			
			// The int type is turned into a type name, and the settings are rebuilt for it. The
			// flat data is applied first, then the nested "settings" object if present.
			if (data.Contains<int>("type"))
        	{
				int iType = 0;
				data.Get <int> ("type", ref iType);
				
				type = StringValue_BaseType.UpdateEnumToType (iType);
				
				settings = new StringValue_ValueType ();
				EditorAutoSetup ("settings");
				settings.SetData (data);
				
				if (data.Contains<DataObject>("settings"))
					settings.SetData (data.GetFile("settings"));
        	}
		}
		
		public string GetValue (DataCall call)
		{
			return settings.GetValue (call);
		}
        
        public override string ToString ()
        {
            return settings.ToString ();
        }

		/// <summary>
		/// Saves the current data and creates the named type. If the type cannot be created, it
		/// falls back to the plain value type and rewrites type, so type and settings still match.
		/// </summary>
		public override void EditorAutoSetup (string fieldName)
		{
			if (!settings.IsType (type))
			{
				DataObject data = settings.GetData ();
				object o = ReflectionTypeHandler.Instance.CreateInstance (type, typeof(StringValue_BaseType));
				
				if (o is StringValue_BaseType)
				{
					settings = (StringValue_BaseType)o;
					settings.SetData (data);
				}
				else
				{
					settings = new StringValue_ValueType ();
					settings.SetData (data);
					
					type = settings.GetType().ToString ();
				}
			}
		}
	}
}
