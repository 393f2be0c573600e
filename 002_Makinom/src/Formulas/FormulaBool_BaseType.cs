
/*
 * Bool-valued formula parts: each subclass of FormulaBool_BaseType answers GetValue(FormulaCall)
 * from a different source. The sources are a fixed value, a bool variable, the game's pause state,
 * a Makinom input key or a Unity Input Manager button. Every subclass except the fixed value flips
 * its result when negate is set, and its ToString label then starts with "!". UpdateEnumToType
 * turns an integer code from older stored data into the full type name of the matching subclass,
 * so that data can be loaded as the right type.
 */
namespace Makinom.Formulas
{
    /// <summary>
    /// A base class for bool formulas.
    /// </summary>
    public abstract class FormulaBool_BaseType : BaseTypeData
    {
        /// <summary>
        /// Gets the bool value of the defined formula.
        /// </summary>
        public abstract bool GetValue(FormulaCall call);

        /// <summary>
        /// Converts an old enum value to the name of the matching type.
        /// </summary>
        public static string UpdateEnumToType(int enumValue)
        {
            // Codes 0 to 4 each map to one subclass; typeof(...).ToString() gives the
            // namespace-qualified name, e.g. code 2 gives
            // Makinom.Formulas.FormulaBool_PauseStateType.
            if (enumValue == 0)
            {
                return typeof(FormulaBool_ValueType).ToString();
            }
            else if (enumValue == 1)
            {
                return typeof(FormulaBool_BoolVariableType).ToString();
            }
            else if (enumValue == 2)
            {
                return typeof(FormulaBool_PauseStateType).ToString();
            }
            else if (enumValue == 3)
            {
                return typeof(FormulaBool_InputKeyButtonType).ToString();
            }
            else if (enumValue == 4)
            {
                return typeof(FormulaBool_UnityInputButtonType).ToString();
            }
            // Any other code, such as -1 or 7, falls back to the fixed value type.
            return typeof(FormulaBool_ValueType).ToString();
        }
    }

    /// <summary>
    /// Gets the value of a bool variable.
    /// </summary>
    [EditorSettingInfo("Bool Variable", "The value of a bool variable.")]
    public class FormulaBool_BoolVariableType : FormulaBool_BaseType
    {
        /// <summary>
        /// Selects the variable source and the key that GetValue reads.
        /// </summary>
        public FormulaVariableGet variable = new FormulaVariableGet();
        [EditorHelp("Negate", "Negate the bool value, i.e. true becomes false, false becomes true.")]
        public bool negate = false;

        public FormulaBool_BoolVariableType() { }

        public override bool GetValue(FormulaCall call)
        {
            // Stays false when no handler is found, so with negate set a missing handler yields
            // true.
            bool value = false;
            // The handler is looked up before the key, so a missing source skips evaluating the
            // key formula.
            VariableHandler handler = variable.GetFirstHandler(call);
            if (handler != null)
            {
                // The key is itself a formula, evaluated with the same call.
                value = variable.GetBool(call, handler, variable.key.GetValue(call));
            }
            // Negation is applied last, after the variable read or its false default.
            return negate ? !value : value;
        }

        public override string ToString()
        {
            return (negate ? "!" : "") + variable.ToString();
        }
    }

    /// <summary>
    /// Gets the state of an input key's button (true/false).
    /// </summary>
    [EditorSettingInfo("Input Key Button", "The state of an input key's button (true if the button is pressed).")]
    public class FormulaBool_InputKeyButtonType : FormulaBool_BaseType
    {
        [EditorHelp("Input Key", "Select the input key.")]
        [EditorInfo(DataType.InputKey)]
        public int keyID = 0;
        [EditorHelp("Negate", "Negate the bool value, i.e. true becomes false, false becomes true.")]
        public bool negate = false;

        public FormulaBool_InputKeyButtonType() { }

        public override bool GetValue(FormulaCall call)
        {
            // The button state is read for call.inputID, so the same key can give different
            // results for different input IDs; only the chosen branch of the conditional runs, so
            // the key is fetched once per call.
            return negate ? !Maki.InputKeys.Get(keyID).GetButton(call.inputID) : Maki.InputKeys.Get(keyID).GetButton(call.inputID);
        }

        public override string ToString()
        {
            return (negate ? "!" : "") + Maki.InputKeys.GetName(keyID);
        }
    }

    /// <summary>
    /// Gets the game's current pause state (true if the game is paused).
    /// </summary>
    [EditorSettingInfo("Pause State", "The game's current pause state (true if the game is paused).")]
    public class FormulaBool_PauseStateType : FormulaBool_BaseType
    {
        [EditorHelp("Negate", "Negate the bool value, i.e. true becomes false, false becomes true.")]
        public bool negate = false;

        public FormulaBool_PauseStateType() { }

        public override bool GetValue(FormulaCall call)
        {
            // Reads the pause flag afresh on every evaluation instead of storing it.
            return negate ? !Maki.Game.Paused : Maki.Game.Paused;
        }

        public override string ToString()
        {
            return negate ? "!Pause state" : "Pause state";
        }
    }

    /// <summary>
    /// Gets the state of an Unity input's button (true/false).
    /// </summary>
    [EditorSettingInfo("Unity Input Button", "The state of an Unity input's button (true if the button is pressed).")]
    public class FormulaBool_UnityInputButtonType : FormulaBool_BaseType
    {
        [EditorHelp("Input Name", "Define the name of the Unity input that will be used.\nMust match the input's name in the Unity Input Manager.")]
        public FormulaString unityInputName = new FormulaString();
        [EditorHelp("Input Handling", "Select when the input will be recognized:\n- Down: When the button is pressed down.\n- Hold: While the button is held down.\n- Up: When the button is released.\n- Any: When the button is pressed down, held down or released.")]
        public InputHandling unityInputHandling = InputHandling.Down;
        [EditorHelp("Negate", "Negate the bool value, i.e. true becomes false, false becomes true.")]
        public bool negate = false;

        public FormulaBool_UnityInputButtonType() { }

        public override bool GetValue(FormulaCall call)
        {
            bool value = false;
            // Each handling mode maps to one UnityEngine.Input query; a mode not listed here
            // leaves value false.
            if (unityInputHandling == InputHandling.Down)
            {
                value = UnityEngine.Input.GetButtonDown(unityInputName.GetValue(call));
            }
            else if (InputHandling.Hold == unityInputHandling)
            {
                value = UnityEngine.Input.GetButton(unityInputName.GetValue(call));
            }
            else if (InputHandling.Up == unityInputHandling)
            {
                value = UnityEngine.Input.GetButtonUp(unityInputName.GetValue(call));
            }
            else if (InputHandling.Any == unityInputHandling)
            {
                // Any is true if the button went down, is held or came up; the || stops at the
                // first true query, so the name formula is evaluated one to three times.
                value = (UnityEngine.Input.GetButtonDown(unityInputName.GetValue(call)) || UnityEngine.Input.GetButton(unityInputName.GetValue(call)) || UnityEngine.Input.GetButtonUp(unityInputName.GetValue(call)));
            }
            return negate ? !value : value;
        }

        public override string ToString()
        {
            // The label is the handling mode followed by the input name in parentheses, e.g. a
            // negated Down check shows as !Down(...) with the name's own text inside.
            return (negate ? "!" : "") + unityInputHandling.ToString() + "(" + unityInputName.ToString() + ")";
        }
    }

    /// <summary>
    /// Defines a bool value.
    /// </summary>
    [EditorSettingInfo("Value", "A defined value.")]
    public class FormulaBool_ValueType : FormulaBool_BaseType
    {
        [EditorHelp("Bool Value", "Define the bool value that will be used.")]
        public bool value = false;

        public FormulaBool_ValueType() { }

        public override bool GetValue(FormulaCall call)
        {
            // Ignores call and returns the stored constant.
            return value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
