/*
 * Schematic check node that tests whether the player's game object is among the objects a
 * configurable selection resolves to at run time. It then continues on the success or failure
 * link.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Game/Player", "Check/Game")]
    [EditorHelp("Is Payer", "Checks if a selected game object is the player.\nIf the game object is the player, 'Success' is executed, otherwise 'Failed'.", "")]
    public class IsPlayerNode : BaseSchematicCheckNode
    {
        [EditorInfo( titleLabel = "Check Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        //*****

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // The selection is only loaded when saved data holds the checkObject key, so otherwise
            // it keeps its defaults.
            if (data.Contains<DataObject>("checkObject"))
            {
                usedObject.SetData(data.GetFile("checkObject"));
            }
        }

        public override void Execute(Schematic schematic)
        {
            List<GameObject> objs = usedObject.GetObjects(schematic);

            // With no player object the node always fails, whatever the selection holds.
            if (Maki.Game.Player.GameObject != null && objs.Contains(Maki.Game.Player.GameObject))
            {
                // The resolved list goes back to the pool on both paths before the node finishes,
                // so it is not kept after the check.
                Maki.Pooling.GameObjectLists.Add(objs);

                schematic.NodeFinished(next);
            }
            else
            {
                Maki.Pooling.GameObjectLists.Add(objs);

                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails() { return usedObject.ToString(); }
        public override Color EditorColor { get { return Maki.EditorSettings.gameNodeColor; } }
    }
}
