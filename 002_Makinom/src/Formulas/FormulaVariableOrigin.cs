/*
 * Describes where formula variables are stored and turns that choice into variable handlers at run
 * time. The origin field picks one of five sources, and the layout attributes show selectedData,
 * fromObject, objectScope or objectID only for the origins that use them. GetHandlers gathers
 * every matching handler into a pooled list, while GetFirstHandler returns a single handler or
 * null. Both read from the given FormulaCall for the local, object and selected data origins.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Makinom;
using Makinom.Behaviours;

namespace Makinom.Formulas
{
  /// <summary>
  /// Formula variable origin: Type of where the variable is stored.
  /// </summary>
  public class FormulaVariableOrigin : BaseData
  {
    /// <summary>
    /// Read only when origin is SelectedData; both handler methods use its handlers and its key.
    /// </summary>
    [EditorLayout("origin", VariableOrigin.SelectedData, endCheckGroup = true, autoInit = true)]
    public FormulaSelectedData selectedData;

    /// <summary>
    /// Read only when origin is Object, and the only field IsSameObject compares.
    /// </summary>
    [EditorLayout("origin", VariableOrigin.Object, endCheckGroup = true, autoInit = true)]
    public FormulaObjectSelection fromObject;

    [EditorHelp("Variable Origin", "Select the origin of the variable:" +
      "\n- Local: Local variables are only used while calculating a formula and don't interfere with global variables. The variable will be gone once the formula finished calculating. When a formula is called from a schematic, the local variables are shared with the schematic and will also be available in the running schematic (until the schematic ends)." +
      "\n- Global: Global variables are persistent and available everywhere, everytime. They can be saved in save games." +
      "\n- Object: Object variables are bound to objects in the scene by an object ID (uses a game object). They can be saved in save games." +
      "\n- Object ID: Object variables are bound to objects in the scene by an object ID (uses an 'Object ID'). They can be saved in save games." +
      "\n- Selected Data: Variable handlers stored in selected data.", "")]
    public VariableOrigin origin = VariableOrigin.Global;

    /// <summary>
    /// Shown for both the Object and SelectedData origins. GetHandlers passes it unchanged, while
    /// GetFirstHandler narrows it with ComponentHelper.ToSingleScope for the Object origin.
    /// </summary>
    [EditorHelp("Scope", "Select the scope of object variable components that will be used:" +
      "\n- Single: A single object variable component attached to the game object." +
      "\n- In Children: A single object variable component attached to the game object or any child object." +
      "\n- In Parent: A single object variable component attached to the game object or any parent object." +
      "\n- From Root: A single object variable component attached to the game object's root or any child object (from the root)." +
      "\n- All: All object variable components attached to the game object." +
      "\n- All In Children: All object variable components attached to the game object and child objects." +
      "\n- All In Parent: All object variable components attached to the game object and parent objects." +
      "\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).", "")]
    [EditorLayout(new string[] { "origin", "origin" }, new object[] { VariableOrigin.Object, VariableOrigin.SelectedData }, needed = Needed.One, endCheckGroup = true)]
    public ComponentScope objectScope = ComponentScope.InChildren;

    /// <summary>
    /// Used only by the ObjectID origin: passed straight to Maki.Game.GetObjectVariables and
    /// returned by ToString.
    /// </summary>
    [EditorHelp("Object ID", "Define the object ID of the object variable." +
      "\nIf the object ID doesn't exist yet, it will be created.", "")]
    [EditorInfo(expandWidth = true)]
    [EditorLayout("origin", VariableOrigin.ObjectID, endCheckGroup = true, setDefault = true, defaultValue = "")]
    public string objectID = "";

    /// <summary>
    /// Determines whether variable origin is the same.
    /// </summary>
    public bool IsSameObject(FormulaObjectSelection check)
    {
      // Any other origin returns false without reading fromObject.
      return VariableOrigin.Object == origin ? fromObject.Equals(check) : false;
    }

    /// <summary>
    /// Gets the variable handlers.
    /// </summary>
    /// <returns>Pooled list of variable handlers.</returns>
    public List<VariableHandler> GetHandlers(FormulaCall call)
    {
      // The list is taken from a pool, matching the pooled return noted above. Each branch fills
      // it in place, and it stays empty when no handler is found.
      List<VariableHandler> result = Maki.Pooling.VariableHandlerLists.Get();

      if (VariableOrigin.Local == origin)
      {
        result.Add(call.localVariables);
      }
      else if (VariableOrigin.Global == origin)
      {
        result.Add(Maki.Game.Variables);
      }
      else if (VariableOrigin.Object == origin)
      {
        // Depending on objectScope several components can match, so fromObject appends their
        // handlers directly into result.
        fromObject.GetObjectVariables(call, result, objectScope);
      }
      else if (VariableOrigin.ObjectID == origin)
      {
        // Adds exactly one entry: whatever GetObjectVariables returns for objectID.
        result.Add(Maki.Game.GetObjectVariables(objectID));
      }
      else if (VariableOrigin.SelectedData == origin)
      {
        // This list is pooled as well; it goes back to its pool at the end of the branch, once its
        // handlers have been read.
        List<SelectedDataHandler> sdHandlers = selectedData.GetHandlers(call);

        if (sdHandlers.Count > 0)
        {
          // The key is resolved once and shared by every selected data handler.
          string key = selectedData.key.GetValue(call);

          for (int index = 0; index < sdHandlers.Count; index++)
          {
            // Null entries are skipped, and each handler appends its variable handlers to result
            // through the ref parameter.
            if (null != sdHandlers[index]) sdHandlers[index].GetVariableHandlers(key, ref result, objectScope);
          }
        }

        Maki.Pooling.SelectedDataHandlerLists.Add(sdHandlers);
      }

      return result;
    }

    /// <summary>
    /// Gets the first available variable handler.
    /// </summary>
    /// <returns>The first available variable handler.</returns>
    public VariableHandler GetFirstHandler(FormulaCall call)
    {
      // Unlike GetHandlers, each branch yields at most one handler, and falls through to the null
      // return when none is found.
      if (VariableOrigin.Local == origin)
      {
        return call.localVariables;
      }
      else if (VariableOrigin.Global == origin)
      {
        return Maki.Game.Variables;
      }
      else if (VariableOrigin.Object == origin)
      {
        // The scope is converted with ComponentHelper.ToSingleScope before the lookup. When no
        // component is found, the branch falls through to the null return.
        ObjectVariablesComponent component = fromObject.GetFirstComponent<ObjectVariablesComponent>(call, ComponentHelper.ToSingleScope(objectScope));
        if (null != component) return component.Handler;
      }
      else if (VariableOrigin.ObjectID == origin)
      {
        return Maki.Game.GetObjectVariables(objectID);
      }
      else if (VariableOrigin.SelectedData == origin)
      {
        // Same pooled lookup as in GetHandlers, but the loop stops at the first non-null variable
        // handler.
        List<SelectedDataHandler> sdHandlers = selectedData.GetHandlers(call);

        if (sdHandlers.Count > 0)
        {
          string key = selectedData.key.GetValue(call);

          for (int index = 0; index < sdHandlers.Count; index++)
          {
            if (null != sdHandlers[index])
            {
              VariableHandler varHandler = sdHandlers[index].GetVariableHandler(key, objectScope);
              if (varHandler != null)
              {
                // The list goes back to the pool before the early return, so each exit path
                // releases sdHandlers once.
                Maki.Pooling.SelectedDataHandlerLists.Add(sdHandlers);
                return varHandler;
              }
            }
          }
        }

        // Release path when no handler was found, including when the list was empty.
        Maki.Pooling.SelectedDataHandlerLists.Add(sdHandlers);
      }

      return null;
    }


    public override string ToString()
    {
      // Shows the object selection, the ID or the selected data for those origins, and the origin
      // name otherwise.
      if (VariableOrigin.Object == origin) return fromObject.ToString();
      else if (VariableOrigin.ObjectID == origin) return objectID;
      else if (VariableOrigin.SelectedData == origin) return selectedData.ToString();
      else return origin.ToString();
    }
  }
}
