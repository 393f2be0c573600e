/*
 * Checks one input key for a schematic: either whether its button is pressed, or whether its axis
 * value passes a value check. In both cases the input ID is resolved through the schematic on
 * every call, and the key is looked up by inputKeyID each time.
 */
#region Using Directives

using UnityEngine;

using System;
using System.Linq;

using Makinom;
using Makinom.Schematics;

#endregion Using Directives

namespace Makinom.Schematics
{
    #region SchematicInputKeyCheck

    public class SchematicInputKeyCheck : BaseData
    {
        #region Values

        [EditorHelp("Check Type", "Checks if the value is equal, not equal, less or greater than the defined value.\nRange inclusive checks if the value is between two defined values, including the values.\nRange exclusive checks if the value is between two defined values, excluding the values.\nApproximately checks if the value is similar to the defined value.")]
        [EditorLayout("checkAxis", true, endCheckGroup = true, autoInit = true)]
        public SchematicValueCheck check;
        
        public SchematicInputID inputID = new SchematicInputID();

        [EditorHelp("Input Key", "Select the input key that will be checked.")]
        [EditorInfo(DataType.InputKey)]
        public int inputKeyID = 0;

        [EditorHelp("Check Axis", "Check the axis value of the input key.\nIf disabled, a simple button press will be checked.")]
        public bool checkAxis = false;
        
        /// <summary>
        /// Hidden from the editor and -1 by default.
        /// </summary>
        [EditorInfo(hide = true)]
        public int next = -1;

        #endregion Values
        
        #region Unity functions

        /// <summary>
        /// After the base load, builds a new check from the stored data only when axis mode is on
        /// and an int entry "check" exists. Otherwise check stays as the base load left it.
        /// </summary>
        public override void SetData(DataObject data)
		{
            base.SetData(data);

            if(checkAxis && data.Contains<int>("check"))
            {
                check = new SchematicValueCheck();
                check.UpgradeSchematicFloat(data, "check", "value", "value2");
            }
        }

        #endregion Unity functions

        #region Functions

        /// <summary>
        /// Axis mode reads the key's axis value for the resolved input ID and passes it to check
        /// together with the schematic. Button mode returns the button state directly.
        /// </summary>
        public bool Check(Schematic schematic)
        {
            if(checkAxis)
            {
                return check.Check(Maki.InputKeys.Get(inputKeyID).GetAxis(inputID.GetInputID(schematic)), schematic);
            }
            else
                return Maki.InputKeys.Get(inputKeyID).GetButton(inputID.GetInputID(schematic));
        }

        /// <summary>
        /// The key's name, followed by the check text only in axis mode.
        /// </summary>
        public override string ToString()
        {
            return Maki.InputKeys.GetName(inputKeyID) + (checkAxis ? " " + check.ToString() : "");
        }

        #endregion Functions
    }

    #endregion SchematicInputKeyCheck
}
