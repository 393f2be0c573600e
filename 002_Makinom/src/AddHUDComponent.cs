/*
 * On start, shows the HUD with the configured ID through Maki.GUI. It then fetches that same HUD
 * and registers this game object as one of its users.
 */
using UnityEngine;

namespace Makinom
{
  /// <summary>
  /// A component to add a hud.
  /// </summary>
  [AddComponentMenu("Makinom/UI/Add HUD")]
  public class AddHUDComponent : MonoBehaviour
  {
    #region Public vars

    /// <summary>
    /// The ID of the HUD.
    /// </summary>
    public int hudID = 0;

    #endregion

    #region Private methods

    /// <summary>
    /// Called on start.
    /// </summary>
    void Start()
    {
      Maki.GUI.CallHUD(hudID);

      HUD hud = Maki.GUI.GetHUD(hudID);

      // When no HUD is returned for the ID, nothing is registered and the component does nothing
      // further.
      if(hud != null)
      {
        hud.ChangeUsers(gameObject, ListChangeType.Add);
      }
    }

    #endregion
  }
}
