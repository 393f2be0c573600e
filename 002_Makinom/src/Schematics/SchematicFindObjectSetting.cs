/*
 * Finds game objects in the scene by name, tag, component type or filter, optionally limited to a
 * distance from a position, and appends them to a list the caller supplies. SetData loads the
 * stored fields and then turns a plain string "name" entry and a float "range" entry into the
 * SchematicString and SchematicRange this class uses. Find resolves the name and range once and
 * then takes one of three paths: a filter scan, a full scan when all matches or a range test are
 * needed, or a direct single-object lookup. When one object is wanted and nearest is enabled, the
 * matches are reduced to the closest one at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Makinom;

namespace Makinom.Schematics {

  /// <summary>
  /// Data to find objects.
  /// </summary>
  public class SchematicFindObjectSetting : BaseData {

    /// <summary>
    /// Search type, i.e. will the search be using name, tag, filter or component.
    /// </summary>
    [EditorHelp("Search Type", "Select how the game object will be searched:\n- Name: Using the game object's name.\n- Tag: Using the game object's tag.\n- Component: Using the name of a component attached to the game object.\n- Filter: Using advanced filter options.")]
    public FindObjectType type = FindObjectType.Name;
    /// <summary>
    /// Value determines if multiple game objects will be found.
    /// </summary>
    [EditorHelp("Find All", "Find all objects with the defined name, tag or component.\nIf disabled, the first object found will be used.")]
    public bool multiple = false;
    /// <summary>
    /// Name or tag of the game object.
    /// </summary>
    [EditorHelp("Search Name", "The name, tag or component to search for.\nWhen searching for a name, you can use '/' to traverse hierarchies like a path to get child objects.")]
    [EditorInfo(expandWidth=true)]
    [EditorLayout("type", FindObjectType.Filter, elseCheckGroup=true)]
    public SchematicString name = new SchematicString();
    /// <summary>
    /// Type of check to do with name.
    /// </summary>
    [EditorHelp("Check Type", "The check is valid if:\n- Is Equal: The game object's name/tag equals the defined value.\n- Starts With: The game object's name/tag starts with the defined value.\n- Ends With: The game object's name/tag ends with the defined value.\n- Contains: The game object's name/tag contains the defined value.")]
    [EditorLayout(new string[]{"type", "type"}, new object[]{FindObjectType.Name, FindObjectType.Tag}, needed=Needed.Any, endCheckGroup=true)]
    public StringValueCheck nameCheck = StringValueCheck.IsEqual;
    /// <summary>
    /// Value determines if the check must be valid or invalid.
    /// </summary>
    [EditorHelp("Is Valid", "The check must be valid to use the game object.\nIf disabled, the check must be invalid (e.g. name doesn't contain the defined value).")]
    [EditorLayout(endCheckGroup=true)]
    public bool nameIsValid = true;
    /// <summary>
    /// Settings for checking the range.
    /// </summary>
    [EditorInfo(separator=true, titleLabel="Range Settings")]
    [EditorHelp("Check Range", "Check of the game object's distance to a defined position:\n- None: Don't check the distance.\n- In Range: The game object must be within a defined range (i.e. range - threshold).\n- Out Of Range: The game object must be outside a defined range (i.e. range + threshold).")]
    public RangeCheckType rangeCheck = RangeCheckType.None;
    /// <summary>
    /// Data for the range.
    /// </summary>
    [EditorLayout("rangeCheck", RangeCheckType.None, elseCheckGroup=true, autoInit=true)]
    public SchematicRange range;
    /// <summary>
    /// Value determines if the nearest object will be found.
    /// </summary>
    [EditorHelp("Nearest Object", "Find the nearest object in range.\nIf disabled, the first object in range will be used.")]
    [EditorLayout("multiple", false, endCheckGroup=true, endGroups=2, setDefault=true, defaultValue=false)]
    public bool useNearest = false;
    /// <summary>
    /// Filtering settings.
    /// </summary>
    [EditorInfo("Filter Game Objects", "You can filter the found game objects and exclude defined game objects.", "", endFoldout=true)]
    [EditorLayout("type", FindObjectType.Filter, endCheckGroup=true, autoInit=true)]
    public GameObjectFilter filter;

    /// <summary>
    /// Set the data values of the system.
    /// </summary>
    /// <param name="data">Data that should be parsed.</param>
    public override void SetData(DataObject data) {
      // Set default values 
      base.SetData(data);
      // Convert name/tag to string
      if(data.Contains<string>("name")) {
        // A name stored as a plain string is wrapped in a SchematicString, replacing whatever
        // base.SetData assigned.
        string text = "";
        data.Get("name", ref text);
        name = new SchematicString(text);
      }
      // A float "range" entry only takes effect when "useRange" is also true; it then becomes an
      // in-range check with a threshold of 0.
      if(data.Contains<float>("range")) {
        bool useRange = false;
        data.Get("useRange", ref useRange);
        if(useRange) {
          float dist = 0f;
          data.Get("range", ref dist);
          bool checkY = false;
          // The stored "ignoreYDistance" flag is passed on as the fourth SchematicRange
          // constructor argument.
          data.Get("ignoreYDistance", ref checkY);

          rangeCheck = RangeCheckType.InRange;
          range = new SchematicRange(dist, 0f, false, checkY, false);
        }
      }
    } // SetData    

    /// <summary>
    /// Find game object(s).
    /// </summary>
    /// <param name="position">Position to check distance from.</param>
    /// <param name="schematic">Schematic to get name from, if a runtime variable is used.</param>
    /// <param name="list">List to add found game object(s) to.</param>
    public void Find(Vector3 position, Schematic schematic, List<GameObject> list) {
      string name = this.name.GetValue(schematic);
      // A null range means no distance test on any path; when rangeCheck is not None, the range
      // field must be set or this line throws.
      Range range = rangeCheck == RangeCheckType.None ? null : this.range.GetRange(schematic);

      if(FindObjectType.Filter == type) {
        // The filter path tests every object returned by the scan, so the range test runs before
        // the filter test to skip out-of-range objects early.
        GameObject[] objects = GameObject.FindObjectsOfType<GameObject>();
        if(objects == null || objects.Length == 0) return;

        for(int i = 0; i < objects.Length; i++) {
          if(objects[i] == null) continue;
          if(range != null) {
            if(!range.Check(rangeCheck, position, objects[i])) continue;
          }
          if(filter.Check(objects[i], schematic)) {
            list.Add(objects[i]);
            // Stops after the first match only when a single object is wanted and no nearest pass
            // will follow; with useNearest and a range, every in-range match is kept so the final
            // pass can choose among them.
            if(!multiple && (!useNearest || range == null)) break;
          }
        }
      }
      else if(multiple || range != null) {
        if(type == FindObjectType.Name) {
          GameObject[] objects = GameObject.FindObjectsOfType<GameObject>();
          if(objects == null || objects.Length == 0) return;
          
          for(int i = 0; i < objects.Length; i++) {
            if(objects[i] == null) continue;
            // The object is kept when the check result equals nameIsValid, so with nameIsValid
            // false only names that fail the check are collected.
            if(nameIsValid != ValueHelper.CheckValue(objects[i].name, name, nameCheck)) continue;
            if(range != null) {
              if(!range.Check(rangeCheck, position, objects[i])) continue;
            }
            list.Add(objects[i]);
            if(!multiple && (!useNearest || range == null)) break;
          }
        }
        else if(FindObjectType.Tag == type) {
          // An exact, must-match tag can use the tag lookup instead of testing every object.
          if(nameCheck == StringValueCheck.IsEqual && nameIsValid) {
            GameObject[] objects = GameObject.FindGameObjectsWithTag(name);
            if(objects == null || objects.Length == 0) return;
            
            if(range == null) {
              // In this branch a null range implies multiple is true, so adding every tagged
              // object matches the Find All setting.
              list.AddRange(objects);
            }
            else {
              for(int i = 0; i < objects.Length; i++) {
                if(objects[i] == null) continue;
                if(!range.Check(rangeCheck, position, objects[i])) continue;
                list.Add(objects[i]);
                // Range is non-null here, so only multiple and useNearest decide whether to keep
                // collecting.
                if(!multiple && !useNearest) break;
              }
            }
          }
          else {
            GameObject[] objects = GameObject.FindObjectsOfType<GameObject>();
            if(objects == null || objects.Length == 0) return;
            
            for(int i = 0; i < objects.Length; i++) {
              if(objects[i] == null) continue;
              if(nameIsValid != ValueHelper.CheckValue(objects[i].tag, name, nameCheck)) continue;
              if(range != null) {
                if(!range.Check(rangeCheck, position, objects[i])) continue;
              }
              list.Add(objects[i]);
              if(!multiple && (!useNearest || range == null)) break;
            }
          }
        }
        else if(FindObjectType.Component == type) {
          // The search name is resolved to a Component type; if it can't be resolved, nothing is
          // added.
          System.Type componentType = TypeHandler.GetType(name, typeof(Component));
          if(componentType != null) {
            GameObject[] objects = GameObject.FindObjectsOfType<GameObject>();
            if(objects == null || objects.Length == 0) return;
            
            for(int i = 0; i < objects.Length; i++) {
              if(objects[i] == null) continue;
              // Objects without a component of the resolved type are skipped.
              if(objects[i].GetComponent(componentType) == null) continue;
              if(range != null) {
                if(!range.Check(rangeCheck, position, objects[i])) continue;
              }
              list.Add(objects[i]);
              if(!multiple && (!useNearest || range == null)) break;
            }
          } // if        
        }
      }
      else {
        if(type == FindObjectType.Name) {
          if(nameCheck == StringValueCheck.IsEqual && nameIsValid) {
            // GameObject.Find accepts '/'-separated paths, which is how the help text's hierarchy
            // traversal works.
            GameObject current = GameObject.Find(name);
            if(current != null) list.Add(current);
          }
          else {
            // Partial or inverted name checks can't use GameObject.Find, so all objects are
            // scanned and the first one that passes is taken.
            GameObject[] objects = GameObject.FindObjectsOfType<GameObject>();
            if(objects == null || objects.Length == 0) return;
            
            for(int i = 0; i < objects.Length; i++) {
              if(objects[i] == null) continue;
              if(nameIsValid != ValueHelper.CheckValue(objects[i].name, name, nameCheck)) continue;

              list.Add(objects[i]);
              // This path wants a single object and has no range, so scanning stops at the first
              // match.
              break;
            }
          }
        }
        else if(FindObjectType.Tag == type) {
          if(nameCheck == StringValueCheck.IsEqual && nameIsValid) {
            // Returns one object with the tag, or null, which adds nothing.
            GameObject current = GameObject.FindGameObjectWithTag(name);
            if(current != null) list.Add(current);
          }
          else {
            GameObject[] objects = GameObject.FindObjectsOfType<GameObject>();
            if(objects == null || objects.Length == 0) return;

            for(int i = 0; i < objects.Length; i++) {
              if(objects[i] == null) continue;
              if(nameIsValid != ValueHelper.CheckValue(objects[i].tag, name, nameCheck)) continue;

              list.Add(objects[i]);
              break;
            }
          }
        }
        else if(FindObjectType.Component == type) {
          System.Type componentType = TypeHandler.GetType(name, typeof(Component));
          if(componentType != null) {
            GameObject[] objects = GameObject.FindObjectsOfType<GameObject>();
            if(objects == null || objects.Length == 0) return;

            for(int i = 0; i < objects.Length; i++) {
              // Objects that are null or lack the component are skipped; the first remaining one
              // is the result.
              if(objects[i] == null || objects[i].GetComponent(componentType) == null) continue;
              list.Add(objects[i]);
              break;
            }
          }
        }
      }
      // Check for nearest game object
      if(!multiple && range != null && useNearest) {

        // -1 marks that no entry has been measured as closer than infinity, so the list stays
        // unchanged in that case.
        int nearest = -1;
        // min starts at infinity so the first measured distance always becomes the current
        // nearest.
        float min = Mathf.Infinity, dist = min;

        // Every entry in the list is measured, including any the caller added before Find was
        // called. Example: distances 5, 2 and 8 leave nearest at index 1.
        for(int i = 0; i < list.Count; i++) {
          // Check distance to object
          range.Check(rangeCheck, position, list[i], ref dist);
          // Check if it is closer than the previous nearest
          if(dist < min) {
            min = dist;
            nearest = i;
          }
        } // for

        // Check if a specific game object was found and replace the list with it
        if(nearest >= 0 && nearest < list.Count) {
          // The list is cleared and refilled with only the closest object, so any entries the
          // caller had added before are dropped as well.
          GameObject current = list[nearest];
          list.Clear();
          list.Add(current);
        }
      }
    } // Find

    /// <summary>
    /// Description text.
    /// </summary>
    public override string ToString() {
      // Example: multiple true, type Tag and a name shown as "Enemy" give "All Tag Enemy".
      return (multiple ? "All " : "")+type+" "+name;
    } // ToString

  }
}
