/*
 * Defines conditions that a schematic reads as a single true or false value. Each subclass of the
 * abstract base works out its value in GetValue from one source: a bool variable, the game's pause
 * state, an input key's button or a Unity input button. Every kind has a negate flag that is
 * applied last, and its ToString marks a negated condition with a leading exclamation mark.
 * UpdateEnumToType maps a stored integer to the type name of one of these subclasses.
 */
using System;
using UnityEngine;

namespace Makinom.Schematics
{
    // Abstract bool class.
    // Needed due to serialization.
    [Serializable]
    public abstract class SchematicBool_BaseType : BaseTypeData
    {
        public abstract bool GetValue(Schematic schematic);

        /// <summary>
        /// Maps 0 to 4, in order, to SchematicBool_ValueType, the bool variable, pause state, input
        /// key and Unity input button types; any other number falls back to
        /// SchematicBool_ValueType. Example: 3 gives the name of SchematicBool_InputKeyButtonType,
        /// and 7 gives that of SchematicBool_ValueType.
        /// </summary>
        public static string UpdateEnumToType(int enumValue)
        {
            if (enumValue == 0)
            {
                return typeof(SchematicBool_ValueType).ToString();
            }
            else if (enumValue == 1)
            {
                return typeof(SchematicBool_BoolVariableType).ToString();
            }
            else if (enumValue == 2)
            {
                return typeof(SchematicBool_PauseStateType).ToString();
            }
            else if (enumValue == 3)
            {
                return typeof(SchematicBool_InputKeyButtonType).ToString();
            }
            else if (enumValue == 4)
            {
                return typeof(SchematicBool_UnityInputButtonType).ToString();
            }
            return typeof(SchematicBool_ValueType).ToString();
        }

        protected SchematicBool_BaseType() { }
    }

    [Serializable]
    [EditorSettingInfo("Bool Variable", "The value of a bool variable.", "")]
    public class SchematicBool_BoolVariableType : SchematicBool_BaseType
    {
        public SchematicVariableGet variable = new SchematicVariableGet();

        [EditorHelp("Negate", "Negate the bool value, i.e. true becomes false, false becomes true.", "")]
        public bool negate = false;

        public SchematicBool_BoolVariableType()
        {
        }
        /// <summary>
        /// Reads the variable only from the first handler the selection returns; with no handler
        /// the raw value stays false, so a negated condition then yields true.
        /// </summary>
        public override bool GetValue(Schematic schematic)
        {
            bool value = false;

            VariableHandler handler = variable.GetFirstHandler(schematic);
            if (handler != null)
            {
                // The key is resolved on every call, so a key that changes during a run is picked
                // up at the next evaluation.
                value = variable.GetBool(schematic, handler, variable.key.GetValue(schematic));
            }

            return negate ? !value : value;
        }

        public override string ToString()
        {
            return (negate ? "!" : "") + variable;
        }
    }

    [Serializable]
    [EditorSettingInfo("Input Key Button", "The state of an input key's button (true if the button is pressed).", "")]
    public class SchematicBool_InputKeyButtonType : SchematicBool_BaseType
    {
        [EditorHelp("Input Key", "Select the input key.", "")]
        [EditorInfo(DataType.InputKey)]
        public int keyID = 0;

        [EditorHelp("Negate", "Negate the bool value, i.e. true becomes false, false becomes true.", "")]
        public bool negate = false;

        public SchematicBool_InputKeyButtonType()
        {
        }
        /// <summary>
        /// The input key is looked up by keyID on every call, and its button is read for the
        /// calling schematic's InputID, not a fixed one.
        /// </summary>
        public override bool GetValue(Schematic schematic)
        {
            return negate ? !Maki.InputKeys.Get(keyID).GetButton(schematic.InputID) : Maki.InputKeys.Get(keyID).GetButton(schematic.InputID);
        }

        public override string ToString()
        {
            return (negate ? "!" : "") + Maki.InputKeys.GetName(keyID);
        }
    }

    [Serializable]
    [EditorSettingInfo("Pause State", "The game's current pause state (true if the game is paused).", "")]
    public class SchematicBool_PauseStateType : SchematicBool_BaseType
    {
        [EditorHelp("Negate", "Negate the bool value, i.e. true becomes false, false becomes true.", "")]
        public bool negate = false;

        public SchematicBool_PauseStateType()
        {
        }

        /// <summary>
        /// Reads the global pause state, so the schematic argument is not used.
        /// </summary>
        public override bool GetValue(Schematic schematic)
        {
            return negate ? !Maki.Game.Paused : Maki.Game.Paused;
        }

        public override string ToString()
        {
            return (negate ? "!" : "") + "Pause state";
        }
    }

    [Serializable]
    [EditorSettingInfo("Unity Input Button", "The state of an Unity input's button (true if the button is pressed).", "")]
    public class SchematicBool_UnityInputButtonType : SchematicBool_BaseType
    {
        [EditorHelp("Input Name", "Define the name of the Unity input that will be used.\nMust match the input's name in the Unity Input Manager.", "")]
        public SchematicString unityInputName = new SchematicString();

        [EditorHelp("Input Handling", "Select when the input will be recognized:\n" +
            "- Down: When the button is pressed down.\n" +
            "- Hold: While the button is held down.\n" +
            "- Up: When the button is released.\n" +
            "- Any: When the button is pressed down, held down or released.", "")]
        public InputHandling unityInputHandling = InputHandling.Down;

        [EditorHelp("Negate", "Negate the bool value, i.e. true becomes false, false becomes true.", "")]
        public bool negate = false;

        public SchematicBool_UnityInputButtonType()
        {
        }
        /// <summary>
        /// Down and Up are true only in the frame where the button changes, and Hold is true while
        /// it is held; Any combines all three, so it is true in every frame from the press through
        /// the release.
        /// </summary>
        public override bool GetValue(Schematic schematic)
        {
            bool button = false;
            // For a handling value none of the branches covers, button stays false, and negate
            // then turns that into true.
            if (unityInputHandling == InputHandling.Down)
            {
                button = Input.GetButtonDown(unityInputName.GetValue(schematic));
            }
            else if (InputHandling.Hold == unityInputHandling)
            {
                button = Input.GetButton(unityInputName.GetValue(schematic));
            }
            else if (InputHandling.Up == unityInputHandling)
            {
                button = Input.GetButtonUp(unityInputName.GetValue(schematic));
            }
            else if (InputHandling.Any == unityInputHandling)
            {
                button = Input.GetButtonDown(unityInputName.GetValue(schematic)) ||
                    Input.GetButton(unityInputName.GetValue(schematic)) ||
                    Input.GetButtonUp(unityInputName.GetValue(schematic));
            }

            return negate ? !button : button;
        }

        public override string ToString()
        {
            // Example: a negated Hold condition prints !Hold followed by the input name in
            // parentheses.
            return (negate ? "!" : "") + unityInputHandling + "(" + unityInputName + ")";
        }
    }
}
