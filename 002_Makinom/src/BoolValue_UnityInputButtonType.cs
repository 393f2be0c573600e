using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// Value from an Unity input (Input.GetButton).
	/// </summary>
	[EditorSettingInfo ("Unity Input Button", "The state of an Unity input's button (true if the button is pressed).")]
	public class BoolValue_UnityInputButtonType : BoolValue_BaseType
	{
		/// <summary>
		/// The name of the input.
		/// </summary>
		[EditorHelp ("Input Name", "Define the name of the Unity input that will be used.\n" +
					 "Must match the input's name in the Unity Input Manager.")]
		public StringValue unityInputName = new StringValue();
		
		/// <summary>
		/// Input handling.
		/// </summary>
		[EditorHelp ("Input Handling", "Select when the input will be recognized:\n" +
					 "- Down: When the button is pressed down.\n" +
					 "- Hold: While the button is held down.\n" +
					 "- Up: When the button is released.\n" +
					 "- Any: When the button is pressed down, held down or released.")]
		public InputHandling unityInputHandling = InputHandling.Down;
		
		/// <summary>
		/// Negate the value?
		/// </summary>
		[EditorHelp ("Negate", "Negate the bool value, i.e. true becomes false, false becomes true.")]
		public bool negate = false;
		
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="call">Internal data.</param>
		public override bool GetValue (DataCall call)
		{
			bool value = false;
			
			if (unityInputHandling == InputHandling.Down)
			{
				value = Input.GetButtonDown(unityInputName.GetValue(call));
			}
			else if (InputHandling.Hold == unityInputHandling)
			{
				value = Input.GetButton(unityInputName.GetValue(call));
			}
			else if (InputHandling.Up == unityInputHandling)
			{
				value = Input.GetButtonUp(unityInputName.GetValue(call));
			}
			else if (InputHandling.Any == unityInputHandling)
			{
				value = Input.GetButtonDown(unityInputName.GetValue(call)) ||
						Input.GetButton(unityInputName.GetValue(call)) ||
						Input.GetButtonUp(unityInputName.GetValue(call));
			}
			
			return negate ? !value : value;
		}
		
		
		/// <summary>
		/// Gets a summary of this setting.
		/// </summary>
		/// <returns>The summary.</returns>
		public override string ToString ()
		{
			return (negate ? "!" : "")+unityInputHandling+"("+unityInputName+")";
		}
	}
}
