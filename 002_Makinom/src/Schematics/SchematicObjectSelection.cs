/*
 * Resolves a configured object source inside a running schematic to game objects, components,
 * variable handlers or selected-data handlers, and reads older saved settings into the current
 * layout. The type field picks the source, and each query method repeats the same branch chain
 * over it. Each branch fills either one game object or a list, then the code applies the root and
 * child-path adjustments, in that order, before any component lookup. Handler lists read for the
 * SelectedData source are handed to the shared pool after use, and game object lists built inside
 * the component and handler queries are handed to the pool as well, so callers of those methods
 * only keep the returned results. The editor hooks keep the stored actor and prefab indices
 * aligned when entries are removed.
 */
using UnityEngine;

using System.Collections.Generic;

namespace Makinom.Schematics {
  /// <summary>
  /// Serialized setting that names where a schematic step finds its object. The query methods,
  /// Equals and ToString read only the fields tied to the current type, and every other field is
  /// ignored until the type changes.
  /// </summary>
  [HighlightSettings(4)]
  public class SchematicObjectSelection : BaseData, ICustomVisualization {
    /// <summary>
    /// Read only when type is SelectedData. It supplies both the handler lookup and the key that is
    /// evaluated against the schematic to fetch objects from each handler.
    /// </summary>
    [EditorLayout("type", SchematicObjectType.SelectedData, autoInit = true)]
    public SchematicSelectedData selectedData;

    /// <summary>
    /// Read only for GridRoot. Its value is evaluated against the schematic on every call before
    /// the grid is looked up, so the same setting can reach different grids in different runs.
    /// </summary>
    [EditorHelp("Grid Key",
      "The key used to store the grid.\n" +
      "You can store multiple grids by using different keys.",
      "")]
    [EditorLayout("type", SchematicObjectType.GridRoot, endCheckGroup = true, autoInit = true)]
    public SchematicString gridKey;

    /// <summary>
    /// Read only for GridCell. Single-object queries use its first cell object, while GetObjects
    /// collects every cell object it yields.
    /// </summary>
    [EditorLayout("type", SchematicObjectType.GridCell, endCheckGroup = true, autoInit = true)]
    public SchematicGridIndex gridIndex;

    /// <summary>
    /// Drives every branch chain below and defaults to the machine's own object. When older saved
    /// data is detected, SetData may remap the stored value.
    /// </summary>
    [EditorHelp("Object",
      "Select the type of object that will be used:\n" +
      "- Actors: An actor will be used.\n" +
      "- Prefabs: A prefab spawned by the schematic will be used.\n" +
      "- Player: The player's game object.\n" +
      "- Machine Object: The machine's game object.\n" +
      "- Starting Object: The game object that started the machine.\n" +
      "- Camera: The camera used by the schematic.\n" +
      "- Selected Data: Game object(s) stored in selected data. If none is found, no object will be used.\n" +
      "- Selected Object: The currently selected object (see 'Base/Control > Game Controls > Object Selection' for details).\n" +
      "- Grid Root: The root game object of a grid.\n" +
      "- Grid Cell: The game object(s) of grid cells.",
      "")]

    [EditorInfo(hide = true)]
    public SchematicObjectType type = SchematicObjectType.MachineObject;

    /// <summary>
    /// Index into the schematic's actors, read only for the Actor type. ActorRemoved keeps it
    /// aligned when actors are deleted.
    /// </summary>
    [EditorInfo(hide = true)]
    public int actorID = 0;

    /// <summary>
    /// Index into the schematic's prefabs, read only for the Prefab type. PrefabRemoved keeps it
    /// aligned when prefabs are deleted.
    /// </summary>
    [EditorInfo(hide = true)]
    public int prefabID = 0;

    /// <summary>
    /// Passed with prefabID to pick the spawned instance. The component and handler queries treat
    /// -1 as a list of all instances and any other value as one object.
    /// </summary>
    [EditorHelp("Spawned Prefab ID",
      "Set the id of the spawned prefab.\n" +
      "Each prefab keeps track of it's spawned instances - the first spawned instance will have ID 0, the second ID 1, etc.\n" +
      "Use -1 for all spawned instances of the selected prefab.\n" +
      "Use -2 for the last spawned instance of the selected prefab.",
      "")]
    [EditorInfo(noHorizontal = true, hideName = true, setWidth = true, fieldWidth = 150, hide = true)]
    [EditorLayout("type", SchematicObjectType.Prefab, endCheckGroup = true)]
    [EditorLimit(-2, false)]
    public int prefabID2 = -1;

    /// <summary>
    /// With SelectedData, switches every query from handler calls that may resolve stored
    /// components to their GetOnly variants. In the component and variable queries it also moves
    /// the component search from the handlers onto the collected game objects.
    /// </summary>
    [EditorHelp("Only Game Objects",
      "Only use actual stored game objects, e.g. game objects of stored components will not be used.",
      "")]
    [EditorLayout(endCheckGroup = true)]
    public bool selectedOnlyGameObjects = false;

    /// <summary>
    /// Applied before childName in every query, so a child path is resolved from the top-level
    /// ancestor rather than from the selected object itself.
    /// </summary>
    [EditorHelp("Use Root",
      "Use the root of the game object (i.e. the uppermost parent game object).\n" +
      "When using 'Child Object' they'll be searched from the root.",
      "")]
    public bool useRoot = false;

    /// <summary>
    /// Compared against the empty string, so an empty value skips the child lookup. A non-empty
    /// path replaces each found object with the result of TransformHelper.GetChildObject.
    /// </summary>
    [EditorHelp("Child Object",
      "A child object of the selected object will be used (e.g. Path/to/Child).\n" +
      "Leave empty if you don't want to use a child object.",
      "")]
    [EditorInfo(expandWidth = true)]
    public string childName = "";

    /// <summary>
    /// Leaves type at its MachineObject default.
    /// </summary>
    public SchematicObjectSelection() {}

    /// <summary>
    /// Sets only the source type. All other fields keep their initializers, for example prefabID2
    /// stays at -1.
    /// </summary>
    public SchematicObjectSelection(SchematicObjectType type) {
      this.type = type;
    }

    /// <summary>
    /// The base class loads the fields first, then this code migrates older layouts. Older data is
    /// detected by the 'aID' int key, and only in that case are the three ids read explicitly and
    /// the type remapped.
    /// </summary>
    public override void SetData(Makinom.DataObject data) {
      base.SetData(data);

      if(data.Contains<int>("aID")) {
        // If 'aID' is found, then this is a SchematicObjectSelection object saved in an older build
        data.Get("aID", ref actorID);
        data.Get("pID", ref prefabID);
        data.Get("pID2", ref prefabID2);

        // An old SelectedData setting becomes selected data with a local origin, and the old
        // object key is carried over when it was saved.
        if(type == SchematicObjectType.SelectedData) {
          type = SchematicObjectType.SelectedData;
          selectedData = new SchematicSelectedData();
          selectedData.origin = SelectedDataOrigin.Local;

          if(data.Contains<DataObject>("objectKey")) {
            selectedData.key.SetData(data.GetFile("objectKey"));
          }
        } else if(type == SchematicObjectType.SelectedObject) {
          // An old SelectedObject setting is converted into SelectedData with a global origin, so
          // migrated data never keeps the SelectedObject type.
          type = SchematicObjectType.SelectedData;
          selectedData = new SchematicSelectedData();
          selectedData.origin = SelectedDataOrigin.Global;

          if(data.Contains<DataObject>("objectKey")) {
            selectedData.key.SetData(data.GetFile("objectKey"));
          }
        } else {
          // Any other old value above 6 is moved down one step, so a stored 8 is read as 7, while
          // values from 0 to 6 keep their number.
          if((int)type > 6) {
            type = (SchematicObjectType)((int)type - 1);
          }
        }
      }
    }

    /// <summary>
    /// Compares the shared settings first, then only the fields that matter for the type. Two
    /// Player selections with different actorID values are therefore equal. A type matched by no
    /// branch falls through to false.
    /// </summary>
    public bool Equals(SchematicObjectSelection check) {
      if(
        type == check.type &&
        useRoot == check.useRoot &&
        childName == check.childName) {

        if(type == SchematicObjectType.Actor) {
          return actorID == check.actorID;
        } else if(SchematicObjectType.Prefab == type) {
          return prefabID == check.prefabID && prefabID2 == check.prefabID2;
        } else if(SchematicObjectType.SelectedData == type) {
          return
            selectedOnlyGameObjects == check.selectedOnlyGameObjects &&
            selectedData.Equals(check.selectedData);
        } else if(SchematicObjectType.GridRoot == type) {
          return gridKey.Equals(check.gridKey);
        } else if(SchematicObjectType.GridCell == type) {
          return gridIndex.Equals(check.gridIndex);
        } else if(
          SchematicObjectType.Player == type ||
          SchematicObjectType.MachineObject == type ||
          SchematicObjectType.StartingObject == type ||
          SchematicObjectType.Camera == type ||
          SchematicObjectType.SelectedObject == type) {
          // These sources carry no extra settings, so matching type, root flag and child path is
          // enough.
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Returns one game object or null. Multi-object sources use their first entry: the first actor
    /// or spawned prefab object, the first handler that yields an object, or the first grid cell
    /// object. The root and child adjustments run only on a found object, so null passes straight
    /// through.
    /// </summary>
    public GameObject GetObject(Schematic schematic) {
      GameObject gameObject = null;

      if(type == SchematicObjectType.Actor) {
        gameObject = schematic.GetFirstActorObject(actorID);
      } else if(SchematicObjectType.Prefab == type) {
        gameObject = schematic.GetFirstSpawnedPrefab(prefabID, prefabID2);
      } else if(SchematicObjectType.Player == type) {
        if(Maki.Game.Player.GameObject != null) {
          gameObject = Maki.Game.Player.GameObject;
        }
      } else if(SchematicObjectType.MachineObject == type) {
        if(schematic.MachineObject != null) {
          gameObject = schematic.MachineObject;
        }
      } else if(SchematicObjectType.StartingObject == type) {
        if(schematic.StartingObject != null) {
          gameObject = schematic.StartingObject;
        }
      } else if(SchematicObjectType.Camera == type) {
        Camera camera = schematic.GetCamera();

        if(camera != null) {
          gameObject = camera.gameObject;
        }
      } else if(SchematicObjectType.SelectedData == type) {
        List<SelectedDataHandler> handlers = selectedData.GetHandlers(schematic); // Do NOT dispose of 'handlers' - we want them to be stored!

        // An empty handler list skips the key lookup and leaves the result null.
        if(handlers.Count > 0) {
          string key = selectedData.key.GetValue(schematic);

          // Handlers are tried in order and the loop stops at the first non-null object, so later
          // handlers are not queried.
          for(int i = 0; i < handlers.Count; i++) {
            if(handlers[i] != null) {
              gameObject = selectedOnlyGameObjects ? handlers[i].GetOnlyGameObject(key) : handlers[i].GetGameObject(key);

              if(gameObject != null) {
                break;
              }
            }
          }
        }

        // The handler list is handed to the pool on this path whether or not an object was found.
        Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
      } else if(SchematicObjectType.SelectedObject == type) {
        if(Maki.Game.Interactions.Selected != null) {
          gameObject = Maki.Game.Interactions.Selected.gameObject;
        }
      } else if(SchematicObjectType.GridRoot == type) {
        GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(schematic));

        if(grid != null) {
          gameObject = grid.GameObject;
        }
      } else if(SchematicObjectType.GridCell == type) {
        gameObject = gridIndex.GetFirstCellObject(schematic);
      }

      // Root first, then the child path below it. With useRoot set and childName 'Body/Head', an
      // object anywhere in a hierarchy resolves to that hierarchy's Root/Body/Head.
      if(gameObject != null) {
        if(useRoot) {
          gameObject = gameObject.transform.root.gameObject;
        }

        if(childName != "") {
          gameObject = TransformHelper.GetChildObject(childName, gameObject);
        }
      }

      return gameObject;
    }

    /// <summary>
    /// Collects every object for the source into a list, and single-object sources give one entry.
    /// Single sources take a list from GameObjectLists only when their object exists, which leaves
    /// the null case to the fallback at the end.
    /// </summary>
    public List<GameObject> GetObjects(Schematic schematic) {
      List<GameObject> gameObjects = null;

      if(type == SchematicObjectType.Actor) {
        // Null entries are dropped from the actor's objects before any root or child adjustment
        // dereferences them.
        gameObjects = ArrayHelper.RemoveAllNull(schematic.GetActorObject(actorID));
      } else if(SchematicObjectType.Prefab == type) {
        gameObjects = ArrayHelper.RemoveAllNull(schematic.GetSpawnedPrefab(prefabID, prefabID2));
      } else if(SchematicObjectType.Player == type) {
        if(Maki.Game.Player.GameObject != null) {
          gameObjects = Maki.Pooling.GameObjectLists.Get();
          gameObjects.Add(Maki.Game.Player.GameObject);
        }
      } else if(SchematicObjectType.MachineObject == type) {
        if(schematic.MachineObject != null) {
          gameObjects = Maki.Pooling.GameObjectLists.Get();
          gameObjects.Add(schematic.MachineObject);
        }
      } else if(SchematicObjectType.StartingObject == type) {
        if(schematic.StartingObject != null) {
          gameObjects = Maki.Pooling.GameObjectLists.Get();
          gameObjects.Add(schematic.StartingObject);
        }
      } else if(SchematicObjectType.Camera == type) {
        Camera camera = schematic.GetCamera();

        if(camera != null) {
          gameObjects = Maki.Pooling.GameObjectLists.Get();
          gameObjects.Add(camera.gameObject);
        }
      } else if(SchematicObjectType.SelectedData == type) {
        List<SelectedDataHandler> handlers = selectedData.GetHandlers(schematic); // Do NOT dispose of 'handlers' - we want them to be stored!

        // Once handlers exist, a list is taken even if no handler yields objects, so the result
        // can be an empty pooled list.
        if(handlers.Count > 0) {
          gameObjects = Maki.Pooling.GameObjectLists.Get();
          string key = selectedData.key.GetValue(schematic);

          // Every handler appends into the same list, so objects from several handlers are
          // combined in handler order.
          for(int i = 0; i < handlers.Count; i++) {
            if(handlers[i] != null) {
              if(selectedOnlyGameObjects) {
                handlers[i].GetOnlyGameObjects(key, ref gameObjects);
              } else {
                handlers[i].GetGameObjects(key, ref gameObjects);
              }
            }
          }
        }

        Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
      } else if(SchematicObjectType.SelectedObject == type) {
        if(Maki.Game.Interactions.Selected != null) {
          gameObjects = Maki.Pooling.GameObjectLists.Get();
          gameObjects.Add(Maki.Game.Interactions.Selected.gameObject);
        }
      } else if(SchematicObjectType.GridRoot == type) {
        GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(schematic));

        // Unlike the other queries, this branch also checks the grid's object, so no null entry is
        // added.
        if(grid != null && grid.GameObject != null) {
          gameObjects = Maki.Pooling.GameObjectLists.Get();
          gameObjects.Add(grid.GameObject);
        }
      } else if(SchematicObjectType.GridCell == type) {
        // The list is taken before the cells are read, so a grid with no cells returns this empty
        // list rather than reaching the fallback.
        gameObjects = Maki.Pooling.GameObjectLists.Get();
        gridIndex.GetCellObjects(ref gameObjects, schematic);
      }

      if(gameObjects == null) {
        // Always return a list
        gameObjects = Maki.Pooling.GameObjectLists.Get();
      } else if(gameObjects.Count > 0) {
        // The adjustments rewrite entries in place. With both set, each entry becomes the child
        // found under its own root, so two objects in one hierarchy end up as the same child
        // twice.
        if(useRoot) {
          for(int i = 0; i < gameObjects.Count; i++) {
            gameObjects[i] = gameObjects[i].transform.root.gameObject;
          }
        }

        if(childName != "") {
          for(int i = 0; i < gameObjects.Count; i++) {
            gameObjects[i] = TransformHelper.GetChildObject(childName, gameObjects[i]);
          }
        }
      }

      return gameObjects;
    }

    /// <summary>
    /// Returns the first component of type T within scope, or null. Sources that name one object
    /// resolve it directly. Actor lists, all-instance prefab lists and game-object-only selected
    /// data go through a list searched by ComponentHelper. Without selectedOnlyGameObjects,
    /// selected data asks each handler for the component and returns the first hit.
    /// </summary>
    public T GetFirstComponent<T>(Schematic schematic, ComponentScopeSingle scope) where T:Component {
      List<GameObject> gameObjects = null;
      GameObject gameObject = null;

      if(type == SchematicObjectType.Actor) {
        gameObjects = ArrayHelper.RemoveAllNull(schematic.GetActorObject(actorID));
      } else if(SchematicObjectType.Prefab == type) {
        // -1 gathers all spawned instances as a list. Other values, such as -2 for the last
        // instance or 0 for the first, name one object.
        if(prefabID2 == -1) {
          gameObjects = ArrayHelper.RemoveAllNull(schematic.GetSpawnedPrefab(prefabID, prefabID2));
        } else {
          gameObject = schematic.GetFirstSpawnedPrefab(prefabID, prefabID2);
        }
      } else if(SchematicObjectType.Player == type) {
        if(Maki.Game.Player.GameObject != null) {
          gameObject = Maki.Game.Player.GameObject;
        }
      } else if(SchematicObjectType.MachineObject == type) {
        if(schematic.MachineObject != null) {
          gameObject = schematic.MachineObject;
        }
      } else if(SchematicObjectType.StartingObject == type) {
        if(schematic.StartingObject != null) {
          gameObject = schematic.StartingObject;
        }
      } else if(SchematicObjectType.Camera == type) {
        Camera camera = schematic.GetCamera();

        if(camera != null) {
          gameObject = camera.gameObject;
        }
      } else if(SchematicObjectType.SelectedData == type) {
        List<SelectedDataHandler> handlers = selectedData.GetHandlers(schematic); // Do NOT dispose of 'handlers' - we want them to be stored!

        if(handlers.Count > 0) {
          // A fresh list is created only for the game-object-only path. Otherwise gameObjects
          // stays null and the handlers search for the component directly.
          if(selectedOnlyGameObjects) {
            gameObjects = new List<GameObject>();
          }

          string key = selectedData.key.GetValue(schematic);

          for(int i = 0; i < handlers.Count; i++) {
            if(handlers[i] != null) {
              if(selectedOnlyGameObjects) {
                handlers[i].GetOnlyGameObjects(key, ref gameObjects);
              } else {
                // The handler takes the scope in the form produced by
                // ComponentHelper.FromSingleScope.
                T component = handlers[i].GetComponent<T>(key, ComponentHelper.FromSingleScope(scope));

                if(component != null) {
                  // The handler list is handed to the pool before this early return, so the
                  // pooling after the loop covers only the remaining exits.
                  Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
                  return component;
                }
              }
            }
          }
        }

        Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
      } else if(SchematicObjectType.SelectedObject == type) {
        if(Maki.Game.Interactions.Selected != null) {
          gameObject = Maki.Game.Interactions.Selected.gameObject;
        }
      } else if(SchematicObjectType.GridRoot == type) {
        GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(schematic));

        if(grid != null) {
          gameObject = grid.GameObject;
        }
      } else if(SchematicObjectType.GridCell == type) {
        gameObject = gridIndex.GetFirstCellObject(schematic);
      }

      // The branches above set at most one of gameObject and gameObjects, so only one of the two
      // paths below runs.
      if(gameObject != null) {
        if(useRoot) {
          gameObject = gameObject.transform.root.gameObject;
        }

        if(childName != "") {
          gameObject = TransformHelper.GetChildObject(childName, gameObject);
        }

        // A single object needs no list, so nothing is handed to the pool here.
        return ComponentHelper.Get<T>(gameObject, scope);
      } else if(gameObjects != null) {
        if(gameObjects.Count > 0) {
          if(useRoot) {
            for(int i = 0; i < gameObjects.Count; i++) {
              gameObjects[i] = gameObjects[i].transform.root.gameObject;
            }
          }

          if(childName != "") {
            for(int i = 0; i < gameObjects.Count; i++) {
              gameObjects[i] = TransformHelper.GetChildObject(childName, gameObjects[i]);
            }
          }

          T component = ComponentHelper.Get<T>(gameObjects, scope);

          if(component != null) {
            // The list is handed to the pool on both the hit and the miss path, so the caller
            // never receives it.
            Maki.Pooling.GameObjectLists.Add(gameObjects);
            return component;
          }
        }

        // This also covers an empty list, such as selected data whose handlers held no objects.
        Maki.Pooling.GameObjectLists.Add(gameObjects);
      }

      return null;
    }

    /// <summary>
    /// Collects at most one component per object into a new list that is always returned, even when
    /// empty. Selected data without the game-object-only flag lets each handler append straight
    /// into that result.
    /// </summary>
    public List<T> GetAllComponents<T>(Schematic schematic, ComponentScopeSingle scope) where T:Component {
      List<T> components = new List<T>();
      List<GameObject> gameObjects = null;
      GameObject gameObject = null;

      if(type == SchematicObjectType.Actor) {
        gameObjects = ArrayHelper.RemoveAllNull(schematic.GetActorObject(actorID));
      } else if(SchematicObjectType.Prefab == type) {
        if(prefabID2 == -1) {
          gameObjects = ArrayHelper.RemoveAllNull(schematic.GetSpawnedPrefab(prefabID, prefabID2));
        } else {
          gameObject = schematic.GetFirstSpawnedPrefab(prefabID, prefabID2);
        }
      } else if(SchematicObjectType.Player == type) {
        if(Maki.Game.Player.GameObject != null) {
          gameObject = Maki.Game.Player.GameObject;
        }
      } else if(SchematicObjectType.MachineObject == type) {
        if(schematic.MachineObject != null) {
          gameObject = schematic.MachineObject;
        }
      } else if(SchematicObjectType.StartingObject == type) {
        if(schematic.StartingObject != null) {
          gameObject = schematic.StartingObject;
        }
      } else if(SchematicObjectType.Camera == type) {
        Camera camera = schematic.GetCamera();

        if(camera != null) {
          gameObject = camera.gameObject;
        }
      } else if(SchematicObjectType.SelectedData == type) {
        List<SelectedDataHandler> handlers = selectedData.GetHandlers(schematic); // Do NOT dispose of 'handlers' - we want them to be stored!

        if(handlers.Count > 0) {
          if(selectedOnlyGameObjects) {
            gameObjects = new List<GameObject>();
          }

          string key = selectedData.key.GetValue(schematic);

          for(int i = 0; i < handlers.Count; i++) {
            if(handlers[i] != null) {
              if(selectedOnlyGameObjects) {
                handlers[i].GetOnlyGameObjects(key, ref gameObjects);
              } else {
                // Handlers append into the single result list shared across iterations.
                handlers[i].GetComponents<T>(key, ref components, ComponentHelper.FromSingleScope(scope));
              }
            }
          }
        }

        Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
      } else if(SchematicObjectType.SelectedObject == type) {
        if(Maki.Game.Interactions.Selected != null) {
          gameObject = Maki.Game.Interactions.Selected.gameObject;
        }
      } else if(SchematicObjectType.GridRoot == type) {
        GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(schematic));

        if(grid != null) {
          gameObject = grid.GameObject;
        }
      } else if(SchematicObjectType.GridCell == type) {
        gameObject = gridIndex.GetFirstCellObject(schematic);
      }

      if(gameObject != null) {
        if(useRoot) {
          gameObject = gameObject.transform.root.gameObject;
        }

        if(childName != "") {
          gameObject = TransformHelper.GetChildObject(childName, gameObject);
        }

        // Only a non-null component is added, so a found object without T gives an empty list.
        T component = ComponentHelper.Get<T>(gameObject, scope);

        if(component != null) {
          components.Add(component);
        }
      } else if(gameObjects != null) {
        if(gameObjects.Count > 0) {
          if(useRoot) {
            for(int i = 0; i < gameObjects.Count; i++) {
              gameObjects[i] = gameObjects[i].transform.root.gameObject;
            }
          }

          if(childName != "") {
            for(int i = 0; i < gameObjects.Count; i++) {
              gameObjects[i] = TransformHelper.GetChildObject(childName, gameObjects[i]);
            }
          }

          // One lookup per object: three actor objects of which two carry T give two entries, in
          // object order.
          for(int i = 0; i < gameObjects.Count; i++) {
            T component = ComponentHelper.Get<T>(gameObjects[i], scope);

            if(component != null) {
              components.Add(component);
            }
          }
        }

        Maki.Pooling.GameObjectLists.Add(gameObjects);
      }

      return components;
    }

    /// <summary>
    /// Resolves the source as the single-scope overload does, but the scope may cover several
    /// components per object. The result starts null and is created only where a path produces
    /// components, and the end check turns null into an empty list.
    /// </summary>
    public List<T> GetAllComponents<T>(Schematic schematic, ComponentScope scope) where T:Component {
      List<T> components = null;
      List<GameObject> gameObjects = null;
      GameObject gameObject = null;

      if(type == SchematicObjectType.Actor) {
        gameObjects = ArrayHelper.RemoveAllNull(schematic.GetActorObject(actorID));
      } else if(SchematicObjectType.Prefab == type) {
        if(prefabID2 == -1) {
          gameObjects = ArrayHelper.RemoveAllNull(schematic.GetSpawnedPrefab(prefabID, prefabID2));
        } else {
          gameObject = schematic.GetFirstSpawnedPrefab(prefabID, prefabID2);
        }
      } else if(SchematicObjectType.Player == type) {
        if(Maki.Game.Player.GameObject != null) {
          gameObject = Maki.Game.Player.GameObject;
        }
      } else if(SchematicObjectType.MachineObject == type) {
        if(schematic.MachineObject != null) {
          gameObject = schematic.MachineObject;
        }
      } else if(SchematicObjectType.StartingObject == type) {
        if(schematic.StartingObject != null) {
          gameObject = schematic.StartingObject;
        }
      } else if(SchematicObjectType.Camera == type) {
        Camera camera = schematic.GetCamera();

        if(camera != null) {
          gameObject = camera.gameObject;
        }
      } else if(SchematicObjectType.SelectedData == type) {
        List<SelectedDataHandler> handlers = selectedData.GetHandlers(schematic); // Do NOT dispose of 'handlers' - we want them to be stored!

        if(handlers.Count > 0) {
          if(selectedOnlyGameObjects) {
            gameObjects = new List<GameObject>();
          }

          // Created whenever handlers exist, even on the game-object-only path, where the list
          // lookup further down replaces it.
          components = new List<T>();
          string key = selectedData.key.GetValue(schematic);

          for(int i = 0; i < handlers.Count; i++) {
            if(handlers[i] != null) {
              if(selectedOnlyGameObjects) {
                handlers[i].GetOnlyGameObjects(key, ref gameObjects);
              } else {
                handlers[i].GetComponents<T>(key, ref components, scope);
              }
            }
          }
        }

        Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
      } else if(SchematicObjectType.SelectedObject == type) {
        if(Maki.Game.Interactions.Selected != null) {
          gameObject = Maki.Game.Interactions.Selected.gameObject;
        }
      } else if(SchematicObjectType.GridRoot == type) {
        GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(schematic));

        if(grid != null) {
          gameObject = grid.GameObject;
        }
      } else if(SchematicObjectType.GridCell == type) {
        gameObject = gridIndex.GetFirstCellObject(schematic);
      }

      if(gameObject != null) {
        if(useRoot) {
          gameObject = gameObject.transform.root.gameObject;
        }

        if(childName != "") {
          gameObject = TransformHelper.GetChildObject(childName, gameObject);
        }

        components = new List<T>();

        // A single scope asks for one component. Wider scopes add every component GetAll returns,
        // and a null array is skipped.
        if(ComponentHelper.IsSingleScope(scope)) {
          T component = ComponentHelper.GetSingle<T>(gameObject, scope);

          if(component != null) {
            components.Add(component);
          }
        } else {
          T[] allComponents = ComponentHelper.GetAll<T>(gameObject, scope);

          if(allComponents != null) {
            components.AddRange(allComponents);
          }
        }
      } else if(gameObjects != null) {
        if(gameObjects.Count > 0) {
          if(useRoot) {
            for(int i = 0; i < gameObjects.Count; i++) {
              gameObjects[i] = gameObjects[i].transform.root.gameObject;
            }
          }

          if(childName != "") {
            for(int i = 0; i < gameObjects.Count; i++) {
              gameObjects[i] = TransformHelper.GetChildObject(childName, gameObjects[i]);
            }
          }

          // This assignment replaces any list created earlier with the helper's result for all
          // objects.
          components = ComponentHelper.Get<T>(gameObjects, scope);
        }

        Maki.Pooling.GameObjectLists.Add(gameObjects);
      }

      if(components == null) {
        // Always return a list
        components = new List<T>();
      }

      return components;
    }

    /// <summary>
    /// Name-based variant that returns plain Components. It follows the generic ComponentScope
    /// overload, but passes componentName to every lookup instead of a type parameter.
    /// </summary>
    public List<Component> GetAllComponents(Schematic schematic, ComponentScope scope, string componentName) {
      List<Component> components = null;
      List<GameObject> gameObjects = null;
      GameObject gameObject = null;

      if(type == SchematicObjectType.Actor) {
        gameObjects = ArrayHelper.RemoveAllNull(schematic.GetActorObject(actorID));
      } else if(SchematicObjectType.Prefab == type) {
        if(prefabID2 == -1) {
          gameObjects = ArrayHelper.RemoveAllNull(schematic.GetSpawnedPrefab(prefabID, prefabID2));
        } else {
          gameObject = schematic.GetFirstSpawnedPrefab(prefabID, prefabID2);
        }
      } else if(SchematicObjectType.Player == type) {
        if(Maki.Game.Player.GameObject != null) {
          gameObject = Maki.Game.Player.GameObject;
        }
      } else if(SchematicObjectType.MachineObject == type) {
        if(schematic.MachineObject != null) {
          gameObject = schematic.MachineObject;
        }
      } else if(SchematicObjectType.StartingObject == type) {
        if(schematic.StartingObject != null) {
          gameObject = schematic.StartingObject;
        }
      } else if(SchematicObjectType.Camera == type) {
        Camera camera = schematic.GetCamera();

        if(camera != null) {
          gameObject = camera.gameObject;
        }
      } else if(SchematicObjectType.SelectedData == type) {
        List<SelectedDataHandler> handlers = selectedData.GetHandlers(schematic); // Do NOT dispose of 'handlers' - we want them to be stored!

        // The flag decides which list is created, either the game object list or the component
        // list, never both, so only one of the result paths below can see data.
        if(handlers.Count > 0) {
          if(selectedOnlyGameObjects) {
            gameObjects = new List<GameObject>();
          } else {
            components = new List<Component>();
          }

          string key = selectedData.key.GetValue(schematic);

          for(int i = 0; i < handlers.Count; i++) {
            if(handlers[i] != null) {
              if(selectedOnlyGameObjects) {
                handlers[i].GetOnlyGameObjects(key, ref gameObjects);
              } else {
                handlers[i].GetComponents(key, ref components, scope, componentName);
              }
            }
          }
        }

        Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
      } else if(SchematicObjectType.SelectedObject == type) {
        if(Maki.Game.Interactions.Selected != null) {
          gameObject = Maki.Game.Interactions.Selected.gameObject;
        }
      } else if(SchematicObjectType.GridRoot == type) {
        GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(schematic));

        if(grid != null) {
          gameObject = grid.GameObject;
        }
      } else if(SchematicObjectType.GridCell == type) {
        gameObject = gridIndex.GetFirstCellObject(schematic);
      }

      if(gameObject != null) {
        if(useRoot) {
          gameObject = gameObject.transform.root.gameObject;
        }

        if(childName != "") {
          gameObject = TransformHelper.GetChildObject(childName, gameObject);
        }

        // A single object always yields a non-null list here, even when no component matches the
        // name.
        components = new List<Component>();

        if(ComponentHelper.IsSingleScope(scope)) {
          Component component = ComponentHelper.GetSingle(gameObject, scope, componentName);

          if(component != null) {
            components.Add(component);
          }
        } else {
          Component[] allComponents = ComponentHelper.GetAll(gameObject, scope, componentName);

          if(allComponents != null) {
            components.AddRange(allComponents);
          }
        }
      } else if(gameObjects != null) {
        if(gameObjects.Count > 0) {
          if(useRoot) {
            for(int i = 0; i < gameObjects.Count; i++) {
              gameObjects[i] = gameObjects[i].transform.root.gameObject;
            }
          }

          if(childName != "") {
            for(int i = 0; i < gameObjects.Count; i++) {
              gameObjects[i] = TransformHelper.GetChildObject(childName, gameObjects[i]);
            }
          }

          // This assignment replaces a null result with the helper's list for all collected
          // objects.
          components = ComponentHelper.Get(gameObjects, scope, componentName);
        }

        Maki.Pooling.GameObjectLists.Add(gameObjects);
      }

      if(components == null) {
        // Always return a list
        components = new List<Component>();
      }

      return components;
    }

    /// <summary>
    /// Appends the variable handler of each ObjectVariablesComponent found on the resolved objects
    /// to the caller's list and returns nothing, keeping any existing entries. Selected data
    /// without the game-object-only flag instead asks each stored handler for its variable handlers
    /// under the key.
    /// </summary>
    public void GetObjectVariables(Schematic schematic, List<VariableHandler> handlers, ComponentScope scope) {
      List<GameObject> gameObjects = null;
      GameObject gameObject = null;

      if(type == SchematicObjectType.Actor) {
        gameObjects = ArrayHelper.RemoveAllNull(schematic.GetActorObject(actorID));
      } else if(SchematicObjectType.Prefab == type) {
        if(prefabID2 == -1) {
          gameObjects = ArrayHelper.RemoveAllNull(schematic.GetSpawnedPrefab(prefabID, prefabID2));
        } else {
          gameObject = schematic.GetFirstSpawnedPrefab(prefabID, prefabID2);
        }
      } else if(SchematicObjectType.Player == type) {
        if(Maki.Game.Player.GameObject != null) {
          gameObject = Maki.Game.Player.GameObject;
        }
      } else if(SchematicObjectType.MachineObject == type) {
        if(schematic.MachineObject != null) {
          gameObject = schematic.MachineObject;
        }
      } else if(SchematicObjectType.StartingObject == type) {
        if(schematic.StartingObject != null) {
          gameObject = schematic.StartingObject;
        }
      } else if(SchematicObjectType.Camera == type) {
        Camera camera = schematic.GetCamera();

        if(camera != null) {
          gameObject = camera.gameObject;
        }
      } else if(SchematicObjectType.SelectedData == type) {
        List<SelectedDataHandler> selectedDataHandlers = selectedData.GetHandlers(schematic); // Do NOT dispose of 'selectedDataHandlers' - we want them to be stored!

        if(selectedDataHandlers.Count > 0) {
          if(selectedOnlyGameObjects) {
            gameObjects = new List<GameObject>();
          }

          string key = selectedData.key.GetValue(schematic);

          for(int i = 0; i < selectedDataHandlers.Count; i++) {
            if(selectedDataHandlers[i] != null) {
              if(selectedOnlyGameObjects) {
                selectedDataHandlers[i].GetOnlyGameObjects(key, ref gameObjects);
              } else {
                // The selected-data handlers append into the same list the caller passed in.
                selectedDataHandlers[i].GetVariableHandlers(key, ref handlers, scope);
              }
            }
          }
        }

        Maki.Pooling.SelectedDataHandlerLists.Add(selectedDataHandlers);
      } else if(SchematicObjectType.SelectedObject == type) {
        if(Maki.Game.Interactions.Selected != null) {
          gameObject = Maki.Game.Interactions.Selected.gameObject;
        }
      } else if(SchematicObjectType.GridRoot == type) {
        GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(schematic));

        if(grid != null) {
          gameObject = grid.GameObject;
        }
      } else if(SchematicObjectType.GridCell == type) {
        gameObject = gridIndex.GetFirstCellObject(schematic);
      }

      if(gameObject != null) {
        if(useRoot) {
          gameObject = gameObject.transform.root.gameObject;
        }

        if(childName != "") {
          gameObject = TransformHelper.GetChildObject(childName, gameObject);
        }

        // With a single scope, one component is read from the object. Otherwise every component in
        // scope adds its handler, so one object can contribute several.
        if(ComponentHelper.IsSingleScope(scope)) {
          Behaviours.ObjectVariablesComponent component = ComponentHelper.GetSingle<Behaviours.ObjectVariablesComponent>(gameObject, scope);

          if(component != null) {
            handlers.Add(component.Handler);
          }
        } else {
          Behaviours.ObjectVariablesComponent[] allComponents = ComponentHelper.GetAll<Behaviours.ObjectVariablesComponent>(gameObject, scope);

          if(allComponents != null) {
            for(int i = 0; i < allComponents.Length; i++) {
              handlers.Add(allComponents[i].Handler);
            }
          }
        }
      } else if(gameObjects != null) {
        if(gameObjects.Count > 0) {
          if(useRoot) {
            for(int i = 0; i < gameObjects.Count; i++) {
              gameObjects[i] = gameObjects[i].transform.root.gameObject;
            }
          }

          if(childName != "") {
            for(int i = 0; i < gameObjects.Count; i++) {
              gameObjects[i] = TransformHelper.GetChildObject(childName, gameObjects[i]);
            }
          }

          // Each object is searched on its own, so handlers are appended in object order, and
          // objects without the component add nothing.
          if(ComponentHelper.IsSingleScope(scope)) {
            for(int i = 0; i < gameObjects.Count; i++) {
              Behaviours.ObjectVariablesComponent component = ComponentHelper.GetSingle<Behaviours.ObjectVariablesComponent>(gameObjects[i], scope);

              if(component != null) {
                handlers.Add(component.Handler);
              }
            }
          } else {
            for(int i = 0; i < gameObjects.Count; i++) {
              Behaviours.ObjectVariablesComponent[] allComponents = ComponentHelper.GetAll<Behaviours.ObjectVariablesComponent>(gameObjects[i], scope);

              if(allComponents != null) {
                for(int j = 0; j < allComponents.Length; j++) {
                  handlers.Add(allComponents[j].Handler);
                }
              }
            }
          }
        }

        // The collected list is handed to the pool after the handlers are read, whether or not any
        // were found.
        Maki.Pooling.GameObjectLists.Add(gameObjects);
      }
    }

    /// <summary>
    /// Appends the SelectedData of each ObjectVariablesComponent on the resolved objects to the
    /// caller's list. Unlike GetObjectVariables, the SelectedData source always gathers game
    /// objects first. The flag only chooses between GetOnlyGameObjects and GetGameObjects, and the
    /// components are then read from those objects.
    /// </summary>
    public void GetSelectedData(Schematic schematic, List<SelectedDataHandler> handlers, ComponentScope scope) {
      List<GameObject> gameObjects = null;
      GameObject gameObject = null;

      if(type == SchematicObjectType.Actor) {
        gameObjects = ArrayHelper.RemoveAllNull(schematic.GetActorObject(actorID));
      } else if(SchematicObjectType.Prefab == type) {
        if(prefabID2 == -1) {
          gameObjects = ArrayHelper.RemoveAllNull(schematic.GetSpawnedPrefab(prefabID, prefabID2));
        } else {
          gameObject = schematic.GetFirstSpawnedPrefab(prefabID, prefabID2);
        }
      } else if(SchematicObjectType.Player == type) {
        if(Maki.Game.Player.GameObject != null) {
          gameObject = Maki.Game.Player.GameObject;
        }
      } else if(SchematicObjectType.MachineObject == type) {
        if(schematic.MachineObject != null) {
          gameObject = schematic.MachineObject;
        }
      } else if(SchematicObjectType.StartingObject == type) {
        if(schematic.StartingObject != null) {
          gameObject = schematic.StartingObject;
        }
      } else if(SchematicObjectType.Camera == type) {
        Camera camera = schematic.GetCamera();

        if(camera != null) {
          gameObject = camera.gameObject;
        }
      } else if(SchematicObjectType.SelectedData == type) {
        List<SelectedDataHandler> selectedDataHandlers = selectedData.GetHandlers(schematic); // Do NOT dispose of 'selectedDataHandlers' - we want them to be stored!

        if(selectedDataHandlers.Count > 0) {
          // Created whenever handlers exist, so both flag values continue on the list path below.
          gameObjects = new List<GameObject>();
          string key = selectedData.key.GetValue(schematic);

          for(int i = 0; i < selectedDataHandlers.Count; i++) {
            if(selectedDataHandlers[i] != null) {
              if(selectedOnlyGameObjects) {
                selectedDataHandlers[i].GetOnlyGameObjects(key, ref gameObjects);
              } else {
                selectedDataHandlers[i].GetGameObjects(key, ref gameObjects);
              }
            }
          }
        }

        Maki.Pooling.SelectedDataHandlerLists.Add(selectedDataHandlers);
      } else if(SchematicObjectType.SelectedObject == type) {
        if(Maki.Game.Interactions.Selected != null) {
          gameObject = Maki.Game.Interactions.Selected.gameObject;
        }
      } else if(SchematicObjectType.GridRoot == type) {
        GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(schematic));

        if(grid != null) {
          gameObject = grid.GameObject;
        }
      } else if(SchematicObjectType.GridCell == type) {
        gameObject = gridIndex.GetFirstCellObject(schematic);
      }

      if(gameObject != null) {
        if(useRoot) {
          gameObject = gameObject.transform.root.gameObject;
        }

        if(childName != "") {
          gameObject = TransformHelper.GetChildObject(childName, gameObject);
        }

        // One component is read with a single scope, and all components in scope with a wider one.
        if(ComponentHelper.IsSingleScope(scope)) {
          Behaviours.ObjectVariablesComponent component = ComponentHelper.GetSingle<Behaviours.ObjectVariablesComponent>(gameObject, scope);

          if(component != null) {
            handlers.Add(component.SelectedData);
          }
        } else {
          Behaviours.ObjectVariablesComponent[] allComponents = ComponentHelper.GetAll<Behaviours.ObjectVariablesComponent>(gameObject, scope);

          if(allComponents != null) {
            for(int i = 0; i < allComponents.Length; i++) {
              handlers.Add(allComponents[i].SelectedData);
            }
          }
        }
      } else if(gameObjects != null) {
        if(gameObjects.Count > 0) {
          if(useRoot) {
            for(int i = 0; i < gameObjects.Count; i++) {
              gameObjects[i] = gameObjects[i].transform.root.gameObject;
            }
          }

          if(childName != "") {
            for(int i = 0; i < gameObjects.Count; i++) {
              gameObjects[i] = TransformHelper.GetChildObject(childName, gameObjects[i]);
            }
          }

          // Each object is searched in order, so a list of three objects can add zero to three
          // entries with a single scope, or more with a wider scope.
          if(ComponentHelper.IsSingleScope(scope)) {
            for(int i = 0; i < gameObjects.Count; i++) {
              Behaviours.ObjectVariablesComponent component = ComponentHelper.GetSingle<Behaviours.ObjectVariablesComponent>(gameObjects[i], scope);

              if(component != null) {
                handlers.Add(component.SelectedData);
              }
            }
          } else {
            for(int i = 0; i < gameObjects.Count; i++) {
              Behaviours.ObjectVariablesComponent[] allComponents = ComponentHelper.GetAll<Behaviours.ObjectVariablesComponent>(gameObjects[i], scope);

              if(allComponents != null) {
                for(int j = 0; j < allComponents.Length; j++) {
                  handlers.Add(allComponents[j].SelectedData);
                }
              }
            }
          }
        }

        Maki.Pooling.GameObjectLists.Add(gameObjects);
      }
    }

    //--- Editor functions

    public void ActorRemoved(int index) {
      // Keeps actorID on the same actor after an entry is removed: the removed index resets to 0
      // and higher indices shift down. With actors 0 to 3 and index 1 removed, actorID 3 becomes
      // 2, 1 becomes 0 and 0 stays.
      if(type == SchematicObjectType.Actor) {
        if(actorID == index) {
          actorID = 0;
        } else if(actorID > index) {
          actorID--;
        }
      }
    }

    public void PrefabRemoved(int index) {
      // Applies the same rule to prefabs: removing index 2 turns prefabID 4 into 3 and prefabID 2
      // into 0. prefabID2 counts spawned instances, so it is left unchanged.
      if(SchematicObjectType.Prefab == type) {
        if(prefabID == index) {
          prefabID = 0;
        } else if(prefabID > index) {
          prefabID--;
        }
      }
    }

    /// <summary>
    /// Builds the label shown for the selection. Prefabs spell out the instance choice: prefabID 2
    /// with prefabID2 -2 gives 'Prefab 2 (Last)', and with 5 gives 'Prefab 2 (ID 5)'. A type
    /// matched by no branch gives an empty string.
    /// </summary>
    public override string ToString() {
      if(type == SchematicObjectType.Actor) {
        return "Actor " + actorID;
      } else if(SchematicObjectType.Prefab == type) {
        return "Prefab " + prefabID + (prefabID2 == -1 ? " (All)" : (prefabID2 == -2 ? " (Last)" : " (ID " + prefabID2 + ")"));
      } else if(SchematicObjectType.Player == type) {
        return "Player";
      } else if(SchematicObjectType.MachineObject == type) {
        return "Machine Object";
      } else if(SchematicObjectType.StartingObject == type) {
        return "Starting Object";
      } else if(SchematicObjectType.Camera == type) {
        return "Camera";
      } else if(SchematicObjectType.SelectedData == type) {
        return selectedData.ToString();
      } else if(SchematicObjectType.SelectedObject == type) {
        return "Selected Object";
      } else if(SchematicObjectType.GridRoot == type) {
        return "Grid Root(" + gridKey + ")";
      } else if(SchematicObjectType.GridCell == type) {
        // Grid cells show the key held by gridIndex, not the gridKey field used for the root.
        return "Grid Cell(" + gridIndex.gridKey + ")";
      }

      return "";
    }
  }
}
