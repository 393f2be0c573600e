/*
 * Routes pointer clicks on the UI element this component sits on to one of three optional
 * delegates, chosen by the mouse button that produced the click. The event system calls
 * OnPointerClick because the class implements IPointerClickHandler. Only the delegate for the
 * pressed button is invoked, once per click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Makinom
{
  /// <summary>
  /// A component that can be used to detect UI clicks.
  /// Attach this game object to a UI component like 'DefaultUIComponent' or 'DefaultUIScreenComponent'.
  /// </summary>
  public class UIClickComponent : MonoBehaviour, IPointerClickHandler
  {
    #region Public vars

    /// <summary>
    /// The event called on left click.
    /// </summary>
    public NotifyChanged onLeftClick;

    /// <summary>
    /// The event called on middle click.
    /// </summary>
    public NotifyChanged onMiddleClick;

    /// <summary>
    /// The event called on right click.
    /// </summary>
    public NotifyChanged onRightClick;

    #endregion

    #region Unity specific functions

    /// <summary>
    /// Called when the pointer has clicked.
    /// </summary>
    /// <param name="eventData">The event data.</param>
    public void OnPointerClick(PointerEventData eventData)
    {
      // The buttons are tested as one if/else chain, so at most one branch runs for a click. A
      // button value outside the three listed ones matches no branch and is ignored.
      if (eventData.button == PointerEventData.InputButton.Left)
      {
        // Each delegate is optional. When none is assigned for the pressed button, the click has
        // no effect instead of throwing.
        if (onLeftClick != null)
        {
          onLeftClick();
        }
      }
      else if (PointerEventData.InputButton.Middle == eventData.button)
      {
        if (onMiddleClick != null)
        {
          onMiddleClick();
        }
      }
      else if (PointerEventData.InputButton.Right == eventData.button)
      {
        if (onRightClick != null)
        {
          onRightClick();
        }
      }
    }

    #endregion
  }
}
