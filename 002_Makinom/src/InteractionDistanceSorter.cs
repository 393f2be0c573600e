/*
 * A comparer that orders interaction machine components by their distance to a reference point
 * derived from an interaction controller, for use when sorting lists. The point is computed at
 * construction and refreshed only by UpdatePosition. When the controller moves, that method has to
 * be called before sorting again.
 */
using System.Collections.Generic;
using Makinom.Behaviours;

namespace Makinom
{
  /// <summary>
  /// This class is a helper class to sort interaction controller disstances.
  /// </summary>
  public class InteractionDistanceSorter : IComparer<InteractionMachineComponent>
  {
    #region Private vars

    /// <summary>
    /// The controller to sort.
    /// </summary>
    private InteractionController controller;

    /// <summary>
    /// The last position, this isn't a static position since some times the user should be able to prioritize nearer objects.
    /// </summary>
    private UnityEngine.Vector3 position;
    #endregion

    #region Constructors

    /// <summary>
    /// Creates a interaction controller distance sorter instance for the specified controller.
    /// </summary>
    /// <param name="controller">The controller.</param>
    public InteractionDistanceSorter(InteractionController controller)
    {
      this.controller = controller;

      UpdatePosition();
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Updates the last known position.
    /// </summary>
    public void UpdatePosition()
    {
      // nearestOffset is taken in the controller's local space and transformed to world space. The
      // point therefore follows the controller's position, rotation and scale.
      position = controller.transform.TransformPoint(controller.nearestOffset);
    }

    #region IComparer<InteractionMachineComponent> implementation
    public int Compare(InteractionMachineComponent x, InteractionMachineComponent y)
    {
      // A null on either side compares as equal to anything.
      if (x != null && y != null)
      {
        // Nearer components compare as smaller, so an ascending sort puts the closest first. Both
        // distances are measured with the controller's nearestIgnoreDistance passed to
        // VectorHelper.Distance.
        return VectorHelper.Distance(position, x.transform.position, controller.nearestIgnoreDistance)
             .CompareTo(VectorHelper.Distance(position, y.transform.position, controller.nearestIgnoreDistance));
      }
      else return 0;
    }
    #endregion
    #endregion
  }
}
