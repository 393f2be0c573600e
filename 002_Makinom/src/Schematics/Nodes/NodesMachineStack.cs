/*
 * Provides schematic nodes that work on keyed machine stacks held by MachineHandler. Two action
 * nodes remove machines, either by schematic asset or by game object. Five check nodes branch on
 * whether a stack is running, exists, has a matching machine count, or contains an asset or
 * object. Every node resolves its stack key from the running schematic and calls
 * MachineHandler.StackExists before GetStack, so an unknown key never reaches a stack. Action
 * nodes always continue with next, while check nodes continue with next on success and nextFail
 * otherwise; object lists taken from a selection go back to Pooling.GameObjectLists when the node
 * is done.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static Makinom.Maki;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
    #region RemoveSchematicFromStack
    /// <summary>
    /// Action node that removes machines by the schematic asset they use, then continues with next
    /// whether or not anything was removed.
    /// </summary>
    [EditorHelp ("Remove Schematic From Stack", "Removes a machine from a machine stack.\n" + 
        "The machine is identified through the used schematic asset, i.e. the machine(s) using the defined schematic asset will be removed from the stack.")]
    [NodeInfo("Machine/Machine Stack")]
    public class RemoveSchematicFromStackNode : BaseSchematicNode
    {
        #region fields
        /// <summary>
        /// Read through GetValue(schematic) on each execution, so the stack is chosen at run time
        /// rather than when the node is set up.
        /// </summary>
        [EditorHelp ("Stack Key", "Define the key of the stack.\nYou can have different machine stacks by separating them by key.")]
        public SchematicString key = new SchematicString();

        [EditorHelp ("Schematic Asset", "Select the schematic asset that will be used.")]
        [EditorInfo (separator = true)]
        public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();

        /// <summary>
        /// Passed unchanged to RemoveSchematicAsset; false removes only the first matching machine
        /// in the stack.
        /// </summary>
        [EditorHelp ("Remove All", "All machines using the schematic asset will be removed.\n" + 
            "If disabled, only the first machine found in the stack will be removed.")]
        public bool all = false;
        #endregion

        public override void SetData(DataObject data)
        {
            // Base data is applied first, then the asset source gets the same data under its own
            // field name to upgrade from.
            base.SetData(data);
            schematicAsset.Upgrade(data, "schematicAsset");
        }

        #region execute
        public override void Execute(Schematic schematic)
        {
            // The AssetSource converts implicitly to the selected asset; a null result skips the
            // removal entirely.
            MakinomSchematicAsset asset = schematicAsset;
            bool gotValues = asset != null;

            if (gotValues) {
                string tmpKey = key.GetValue(schematic);

                // Checking existence first keeps GetStack away from unknown keys; a missing stack
                // simply means nothing to remove.
                if (Maki.MachineHandler.StackExists(tmpKey)) {
                    Maki.MachineHandler.GetStack(tmpKey).RemoveSchematicAsset(asset, all);
                }
            }

            // Reached on every path, so a missing asset or stack never halts the schematic.
            schematic.NodeFinished(next);
        }
        #endregion

        #region details

        public override string GetNodeDetails()
        {
            // For key "enemies" with all enabled this reads "enemies: <asset text> (all)".
            return key.ToString() + ": " + schematicAsset.ToString() + (all ? " (all)" : "");      
        }

        public override Color EditorColor {
            get {
                return Maki.EditorSettings.machineNodeColor;
            }
        }
        #endregion
    }
    #endregion

    #region RemoveObjectFromStack
    /// <summary>
    /// Action node that removes machines whose machine object or starting object is one of the
    /// selected game objects, then continues with next.
    /// </summary>
    [EditorHelp ("Remove Object From Stack", "Removes a machine from a machine stack.\n" + 
        "The machine is identified through the machine object or starting object, i.e. the machine(s) using the defined game object will be removed from the stack.")]
    [NodeInfo("Machine/Machine Stack")]
    public class RemoveObjectFromStackNode : BaseSchematicNode
    {
        #region fields
        [EditorHelp ("Stack Key", "Define the key of the stack.\nYou can have different machine stacks by separating them by key.")]
        public SchematicString key = new SchematicString();
       
        [EditorInfo (separator = true, titleLabel = "Game Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp ("Is Starting Object", "If enabled, the starting object will be checked.\n" +
            "If disabled, the machine object will be checked.")]
        [EditorInfo (separator = true)]
        public bool isStartingObject = false;

        [EditorHelp ("Remove All", "All machines using the game object as machine/starting object will be removed.\n" + 
            "If disabled, only the first machine found in the stack will be removed.")]
        public bool all = false;
        #endregion

        #region execute
        public override void Execute(Schematic schematic)
        {
            string tmpKey = key.GetValue(schematic);

            if (Maki.MachineHandler.StackExists(tmpKey)) {

                // Objects are fetched only when the stack exists, so the pooled list is taken and
                // returned only on this path.
                List<GameObject> list = (usedObject.GetObjects(schematic));   

                // Each object is removed independently; with all disabled and two selected
                // objects, up to two machines are removed, one per object.
                for (int i = 0; i < list.Count; i ++) {

                    // Null entries in the selection are skipped rather than passed to the stack.
                    if (list[i] != null) {
                        // The flag picks which object of a machine is matched: the starting object
                        // or the machine object.
                        if (isStartingObject) {
                            Maki.MachineHandler.GetStack(tmpKey).RemoveStartingObject(list[i], all);
                        } else {                       
                            Maki.MachineHandler.GetStack(tmpKey).RemoveMachineObject(list[i], all);
                        }
                    }
                }    

                // Hands the list back to the pool, so it must not be touched after this line.
                Pooling.GameObjectLists.Add(list);
            }

            schematic.NodeFinished(next);
        }
        #endregion

        #region details

        public override string GetNodeDetails()
        {
            return key.ToString() + ": " + usedObject.ToString() + (all ? " (all)" : "");          
        }

        public override Color EditorColor {
            get {
                return Maki.EditorSettings.machineNodeColor;
            }
        }
        #endregion
    }
    #endregion

    #region IsMachineStackRunningNode
    /// <summary>
    /// Check node that branches on the stack's Executing flag.
    /// </summary>
    [EditorHelp ("Is Machine Stack Running", "Checks if a machine stack is currently running.\n" + 
        "If the machine stack is running, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo("Machine/Machine Stack", "Check/Machine")]
    public class IsMachineStackRunningNode : BaseSchematicCheckNode
    {
        #region fields
        [EditorHelp ("Stack Key", "Define the key of the stack that will be checked.\nYou can have different machine stacks by separating them by key.")]
        public SchematicString key = new SchematicString();
        #endregion

        #region execute
        public override void Execute(Schematic schematic)
        {
            string tmpKey = key.GetValue(schematic);

            // Short-circuit evaluation means Executing is only read when the stack exists; an
            // unknown key goes to nextFail.
            if (Maki.MachineHandler.StackExists(tmpKey) && Maki.MachineHandler.GetStack(tmpKey).Executing) {
                schematic.NodeFinished(next);
            } else {
                schematic.NodeFinished(nextFail);
            }
        }
        #endregion

        #region details

        public override string GetNodeDetails()
        {
            return key.ToString();          
        }

        public override Color EditorColor {
            get {
                return Maki.EditorSettings.machineNodeColor;
            }
        }
        #endregion
    }
    #endregion

    #region MachineStackExistsNode
    [EditorHelp ("Machine Stack Exists", "Checks if a machine stack exists.\n" + 
        "If the machine stack exists, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo("Machine/Machine Stack", "Check/Machine")]
    public class MachineStackExistsNode : BaseSchematicCheckNode
    {
        #region fields
        [EditorHelp ("Stack Key", "Define the key of the stack that will be checked.\nYou can have different machine stacks by separating them by key.")]
        public SchematicString key = new SchematicString();
        #endregion

        #region execute
        public override void Execute(Schematic schematic)
        {
            // Pure existence test on the resolved key; no stack is fetched.
            if (Maki.MachineHandler.StackExists(key.GetValue(schematic))) {
                schematic.NodeFinished(next);
            } else {
                schematic.NodeFinished(nextFail);
            }
        }
        #endregion

        #region details

        public override string GetNodeDetails()
        {
            return key.ToString();          
        }

        public override Color EditorColor {
            get {
                return Maki.EditorSettings.machineNodeColor;
            }
        }
        #endregion
    }
    #endregion

    #region MachineStackCountNode
    /// <summary>
    /// Check node that compares a stack's machine count against the configured value check.
    /// </summary>
    [EditorHelp ("Machine Stack Count", "Checks the number of machines in a machine stack.\n" + 
        "If the check is valid, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo("Machine/Machine Stack", "Check/Machine")]
    public class MachineStackCountNode : BaseSchematicCheckNode
    {
        #region fields
        [EditorHelp ("Stack Key", "Define the key of the stack that will be checked.\nYou can have different machine stacks by separating them by key.")]
        public SchematicString key = new SchematicString();
     
        [EditorHelp ("Check Type", "Checks if the count is equal, not equal, less or greater than the defined value.\n" +
                "Range inclusive checks if the count is between two defined values, including the values.\n" +
                "Range exclusive checks if the count is between two defined values, excluding the values.\n" +
                "Approximately checks if the count is similar to the defined value.")]
        [EditorInfo (separator = true, titleLabel = "Check Settings")]
        public SchematicValueCheck check = new SchematicValueCheck();      
        #endregion

        public override void SetData(DataObject data)
        {
            base.SetData(data);
            // Lets the value check upgrade its values from data stored under "check", "value" and
            // "value2".
            check.UpgradeSchematicFloat(data, "check", "value", "value2");
        }

        #region execute
        public override void Execute(Schematic schematic)
        {
            string tmpKey = key.GetValue(schematic);
            // An unknown key counts as 0 machines, so a check of "equal 0" succeeds for a stack
            // that does not exist.
            int count = Maki.MachineHandler.StackExists(tmpKey) ? Maki.MachineHandler.GetStack(tmpKey).Count : 0;

            // The value check receives the schematic as well as the count, so its compared values
            // are resolved at execution time.
            if (check.Check(count, schematic)) {
                schematic.NodeFinished(next);
            } else {
                schematic.NodeFinished(nextFail);
            }
        }
        #endregion

        #region details

        public override string GetNodeDetails()
        {
            return key.ToString() + " " + check.ToString();          
        }

        public override Color EditorColor {
            get {
                return Maki.EditorSettings.machineNodeColor;
            }
        }
        #endregion
    }
    #endregion

    #region StackContainsSchematicNode
    /// <summary>
    /// Check node that succeeds when any machine in the stack uses the selected schematic asset.
    /// </summary>
    [EditorHelp ("Stack Contains Schematic", "Checks if a schematic asset is used in a machine stack.\n" + 
        "If the machine stack contains the schematic, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo("Machine/Machine Stack", "Check/Machine")]
    public class StackContainsSchematicNode : BaseSchematicCheckNode
    {
        #region fields
        [EditorHelp ("Stack Key", "Define the key of the stack that will be checked.\nYou can have different machine stacks by separating them by key.")]
        public SchematicString key = new SchematicString();

        [EditorHelp ("Schematic Asset", "Select the schematic asset that will be checked for.")]
        [EditorInfo (separator = true)]
        public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();
        #endregion

        public override void SetData(DataObject data)
        {
            base.SetData(data);
            schematicAsset.Upgrade(data, "schematicAsset");
        }

        #region execute
        public override void Execute(Schematic schematic)
        {
            MakinomSchematicAsset asset = schematicAsset;
            string tmpKey = key.GetValue(schematic);
            // A null asset or a missing stack both yield false, so either case goes to nextFail
            // without querying the stack.
            bool found = (asset != null && Maki.MachineHandler.StackExists(tmpKey)) ? Maki.MachineHandler.GetStack(tmpKey).ContainsSchematicAsset(asset) : false;
            
            if (found) {
                schematic.NodeFinished(next);
            } else {
                schematic.NodeFinished(nextFail);
            }
        }
        #endregion

        #region details

        public override string GetNodeDetails()
        {
            return key.ToString() + ": " + schematicAsset.ToString();          
        }

        public override Color EditorColor {
            get {
                return Maki.EditorSettings.machineNodeColor;
            }
        }
        #endregion
    }
    #endregion

    #region StackContainsObjectNode
    /// <summary>
    /// Check node that succeeds when any selected game object is used as machine or starting object
    /// in the stack.
    /// </summary>
    [EditorHelp ("Stack Contains Object", "Checks if a game object is used as machine/starting object in a machine stack.\n" + 
        "If the machine stack contains the game object, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo("Machine/Machine Stack", "Check/Machine")]
    public class StackContainsObjectNode : BaseSchematicCheckNode
    {
        #region fields
        [EditorHelp ("Stack Key", "Define the key of the stack that will be checked.\nYou can have different machine stacks by separating them by key.")]
        public SchematicString key = new SchematicString();
               
        [EditorInfo (separator = true, titleLabel = "Game Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp ("Is Starting Object", "If enabled, the starting object will be checked.\n" +
            "If disabled, the machine object will be checked.")]
        [EditorInfo (separator = true)]
        public bool isStartingObject = false;
        #endregion

        #region execute
        public override void Execute(Schematic schematic)
        {
            string tmpKey = key.GetValue(schematic);
            // Fetched before the existence check so the list can be returned to the pool on both
            // branches below.
            List<GameObject> list = usedObject.GetObjects(schematic);

            // DoCheck runs only after StackExists passes, which is the precondition it relies on
            // for GetStack.
            if (Maki.MachineHandler.StackExists(tmpKey) && DoCheck(tmpKey, list)) {
                Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(next);
            } else {
                Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(nextFail);
            }
        }

        /// <summary>
        /// Returns true on the first non-null object the stack contains; an empty list or one
        /// holding only nulls returns false. With [null, A] where A is a machine object in the
        /// stack, index 0 is skipped and index 1 returns true.
        /// </summary>
        private bool DoCheck(string tmpKey, List<GameObject> list)
        {
            // The mode is chosen once, outside the loop, so each branch runs a single kind of
            // lookup.
            if (isStartingObject) {
                for (int i = 0; i < list.Count; i ++) {
                    if (list[i] != null && Maki.MachineHandler.GetStack(tmpKey).ContainsStartingObject(list[i])) {
                        return true;
                    }
                }
            } else {
                for (int i = 0; i < list.Count; i ++) {
                    if (list[i] != null && Maki.MachineHandler.GetStack(tmpKey).ContainsMachineObject(list[i])) {
                        return true;
                    }
                }
            }   

            return false;
        }
        #endregion

        #region details

        public override string GetNodeDetails()
        {
            return key.ToString() + ": " + usedObject.ToString();          
        }

        public override Color EditorColor {
            get {
                return Maki.EditorSettings.machineNodeColor;
            }
        }
        #endregion
    }
    #endregion
}
