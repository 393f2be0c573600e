/*
 * Returns the radius of the selected game object through TransformHelper.GetRadius.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// A game object's radius ('Radius' component, NavMesh agent or collider bounds).
    /// </summary>
    [EditorSettingInfo("Radius", "The radius of a game object ('Radius' component, NavMesh agent or collider bounds).", "", listName = "Game Object/Radius")]
    public class FormulaFloat_RadiusType : FormulaFloat_BaseType
    {
        public FormulaObjectSelection usedObject = new FormulaObjectSelection();

        public override float GetValue(FormulaCall call)
        {
            // The object is resolved anew on each evaluation, and the result depends entirely on
            // what GetRadius finds on it.
            return TransformHelper.GetRadius(usedObject.GetObject(call));
        }

        public override string ToString()
        {
            return "Radius(" + usedObject.ToString() + ")";
        }
    }
}
