/*
 * Reads one axis of a position, rotation or scale vector from the selected game objects.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Formulas
{
	/// <summary>
	/// A game object's axis value, taken from the objects transform.
	/// </summary>
	[EditorSettingInfo("Game Object", "The axis of a game object's position, rotation or scale Vector3.", "", listName = "Game Object/Game Object")]
	public class FormulaFloat_GameObjectType : FormulaFloat_BaseType
	{
        [EditorHelp("Axis", "Select the axis of the Vector3 that will be used.", "")]
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f)]
        public AxisType axisType = AxisType.X;

        public FormulaObjectSelection usedObject = new FormulaObjectSelection();

        public TransformVector3 transformValue = new TransformVector3();

        public override float GetValue(FormulaCall call)
        {
			// A list is requested because a selection can match several objects. How their axis
			// values are combined is decided by GetAxisValue.
			List<GameObject> objects = usedObject.GetObjects(call);
            float value = transformValue.GetAxisValue(objects, axisType);

			// The list goes back to the pool only after the value has been read, so the list must
			// not be touched after this line.
			Maki.Pooling.GameObjectLists.Add(objects);

            return value;
        }

        public override string ToString()
        {
            return usedObject.ToString() +"("+ transformValue +")." + axisType;
        }
    }
}
