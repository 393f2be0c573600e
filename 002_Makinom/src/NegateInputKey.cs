/*
 * Wraps an input key ID with an option to invert that key's button result. Axis reads pass through
 * unchanged.
 */
using UnityEngine;

namespace Makinom
{
  /// <summary>
  /// Describes a negate input key.
  /// </summary>
  public class NegateInputKey : BaseData
  {
    #region Public vars

    /// <summary>
    /// The input key to use as input.
    /// </summary>
    [EditorHelp("Input Key", "Select the input key that will be used as input for this input key.", "")]
    [EditorInfo(DataType.InputKeyID)]
    public int inputKeyID = 0;

    /// <summary>
    /// Defines if the input of the input key is negated.
    /// </summary>
    [EditorHelp("Negate Input", "Negate the input key's input when checking if the input has occured.\nE.g. when using an input key that has valid input when 'Shift' is held, this can be used to allow this input to only be used when 'Shift' isn't held.", "")]
    public bool negate = false;
    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    public NegateInputKey()
    {
    }

    /// <summary>
    /// Checks a button state.
    /// </summary>
    /// <param name="inputID">The input ID.</param>
    /// <returns>Returns whether the button has been pressed.</returns>
    public bool CheckInput(int inputID)
    {
      // With negate set, the result is true whenever the referenced key's button is not active for
      // the given input ID. For example, a key valid while Shift is held then reports true only
      // without Shift.
      return negate ? !Maki.InputKeys.Get(inputKeyID).GetButton(inputID) : Maki.InputKeys.Get(inputKeyID).GetButton(inputID);
    }

    /// <summary>
    /// Gets the axis value.
    /// </summary>
    /// <param name="inputID">The input ID.</param>
    /// <returns>Returns the axis value.</returns>
    public float GetAxis(int inputID)
    {
      // The negate flag does not apply here. The referenced key's axis value is returned as is.
      return Maki.InputKeys.Get(inputKeyID).GetAxis(inputID);
    }
  }
}
