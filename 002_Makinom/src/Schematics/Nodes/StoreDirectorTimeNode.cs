/*
 * Reads the current time, duration or initial time from a Playable Director and writes it into a
 * float variable using the chosen operator. When the variable target refers to the same objects as
 * the object selection, each selected object stores its own director's value in its own object
 * variables. Otherwise, the first selected object's director supplies a single value that is
 * applied to every variable handler. GetValue converts the director's double values to float, and
 * both branches return their temporary lists to the pools before the node finishes.
 */
using Makinom.Behaviours;
using UnityEngine;
using UnityEngine.Playables;

using Makinom.Schematics;

namespace Makinom.Schematics.Nodes {

    [EditorHelp("Store Director Time", "Stores a time value of a 'Playable Director' component into a float variable.")]
    [NodeInfo("Animation + Audio/Playable")]
    public class StoreDirectorTimeNode : BaseSchematicNode {

        [EditorHelp("Time Type", "Select which time value will be stored:\n" +
            "- Time: The current time.\n" +
            "- Duration: The duration of the playable.\n" +
            "- Initial Time: The time the playable should start at when first playing.")]
        public PlayableDirectorTimeType timeType = PlayableDirectorTimeType.Time;

        [EditorInfo(separator = true, titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();

        [EditorHelp("Operator", "Defines how the variable will be changed:\n" +
            "- Add: Adds the value to the current value of the variable.\n" +
            "- Sub: Subtracts the value from the current value of the variable.\n" +
            "- Multiply: Multiplies the current value of the variable with the value.\n" +
            "- Divide: Divides the current value of the variable by the value.\n" +
            "- Modulo: Uses the modulo operator, current value of the variable % the value.\n" +
            "- Power Of: The current variable value to the power of the value.\n" +
            "- Log: The current variable value is used in a logarithmic calculation with the value as base.\n" +
            "- Set: Sets the current variable value to the value.")]
        [EditorInfo(separator = true)]
        public FloatOperator floatOperator = FloatOperator.Set;

        [EditorInfo(separator = true, titleLabel = "Object Settings")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public override void Execute(Schematic schematic) {
            string key = variable.key.GetValue(schematic);
            // Each object is paired with its own variables. An object is skipped unless it has
            // both an ObjectVariablesComponent (searched in its children) and a PlayableDirector
            // (on the object itself).
            if(variable.IsSameObject(usedObject)) {
                var list = usedObject.GetObjects(schematic);
                for(int i=0; i<list.Count; i++) {
                    if(list[i] != null) {
                        var varObj = list[i].GetComponentInChildren<ObjectVariablesComponent>();
                        if(varObj != null) {
                            var director = list[i].GetComponent<PlayableDirector>();
                            if(director != null) {
                                // The value is combined with the existing variable. For example,
                                // Add with a stored 2 and a director time of 1.5 gives 3.5.
                                variable.ChangeFloat(schematic, varObj.Handler, key, GetValue(director), floatOperator);
                            }
                        }
                    }
                }
                // The object list is pooled only after every object has been handled.
                Maki.Pooling.GameObjectLists.Add(list);
            }
            else {
                // Only one object is used here, so other objects in the selection do not
                // contribute.
                var obj = usedObject.GetObject(schematic);
                if(obj != null) {
                    var director = obj.GetComponent<PlayableDirector>();
                    if(director != null) {
                        // The value is read once and shared by all handlers, so each handler sees
                        // the same number.
                        var val = GetValue(director);

                        var list = variable.GetHandlers(schematic);
                        for(int i=0; i<list.Count; i++) {
                            variable.ChangeFloat(schematic, list[i], key, val, floatOperator);
                        }
                        // Returned to the pool after the loop; nothing is stored when the object
                        // or its director is missing.
                        Maki.Pooling.VariableHandlerLists.Add(list);
                    }
                }
            }

            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Narrows the director's double values to float. A time type that matches none of the
        /// checks yields 0.
        /// </summary>
        float GetValue(PlayableDirector director) {
            if(PlayableDirectorTimeType.Time == timeType)
                return (float)director.time;
            else if(PlayableDirectorTimeType.Duration == timeType)
                return (float)director.duration;
            else if(PlayableDirectorTimeType.InitialTime == timeType)
                return (float)director.initialTime;
            else
                return 0;
        }

        public override string GetNodeDetails() {
            return usedObject.ToString() + ": " + variable.ToString() + " " + floatOperator + " " + timeType.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
    }
}
