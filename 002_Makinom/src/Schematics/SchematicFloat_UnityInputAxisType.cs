/*
 * Reads a named axis from Unity's legacy Input Manager, either smoothed or raw.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Unity Input Axis", "The axis of an Unity input.", "", listName="Input/Unity Input Axis")]
	public class SchematicFloat_UnityInputAxisType : SchematicFloat_BaseType
	{
		[EditorHelp("Input Name", "Define the name of the Unity input that will be used.\nMust match the input's name in the Unity Input Manager.", "")]
		public SchematicString unityInputName = new SchematicString();
		[EditorHelp("Use Raw Axis", "Use the raw axis value, without smoothing filtering applied (Input.GetAxisRaw).", "")]
		public bool unityRawAxis = false;
		
		public SchematicFloat_UnityInputAxisType(){}
		public override float GetValue(Schematic schematic)
		{
			// The name is evaluated against the schematic, so it can come from a variable. An
			// unknown name is handled by Unity's Input.GetAxis or Input.GetAxisRaw, not by this
			// class.
			return this.unityRawAxis ? Input.GetAxisRaw(this.unityInputName.GetValue(schematic)) : Input.GetAxis(this.unityInputName.GetValue(schematic));
		}
		
		public override string ToString()
		{
			return (this.unityRawAxis ? "RawAxis(" : "Axis(") + this.unityInputName + ")";
		}
	}
}
