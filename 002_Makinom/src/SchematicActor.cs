/*
 * Works out which scene game objects act as a schematic actor and derives the actor's name, short
 * name, portraits and text code replacements from them. The type field chooses the source. Game
 * Object actors search once, through FindObject, into the cached gameObjects list. Player actors
 * read the player object. Selected Data actors ask the selected data handlers. Any other type
 * reads whatever SetObject or SetObjects put into gameObjects. GetObject hands out a list taken
 * from Maki.Pooling.GameObjectLists that the caller must add back, and the name, portrait and text
 * code methods do this on every exit path. Clear empties the cache and re-enables the lazy search.
 */
using System;
using System.Collections.Generic;
using Makinom.Behaviours;
using UnityEngine;

namespace Makinom
{
    namespace Schematics
    {
        /// <summary>
        /// An actor.
        /// </summary>
        public class SchematicActor : BaseData
        {
            //Information

            [EditorHelp("Name", "The name of the actor.", "")]
            [EditorInfo(expandWidth = true)]
            [EditorArray(DataType.String_Lang)]
            [EditorLayout("setName", true, endCheckGroup = true, autoInit = true, autoLangSize = true)]
            public string[] actorName;


            //Finder

            [EditorHelp("Type", "Select the type of the actor:" +
                                "\n- Machine Object: The actor is the machine's game object itself." +
                                "\n- Starting Object: The actor is the object that started the machine (e.g. stepped into the trigger)." +
                                "\n- Game Object: The actor is a game object in the scene." +
                                "\n- Player: The actor is the player." +
                                "\n- Selected Data: The actor is stored in selected data.", "")]
            public ActorType type = ActorType.GameObject;
            /// <summary>
            /// Only shown for the Game Object type; when false, or when findObject is null,
            /// FindObject leaves the list untouched and only marks the actor as searched.
            /// </summary>
            [EditorHelp("Find Object", "The actor will search for an object in the scene.", ""), EditorInfo(separator = true)]
            [EditorLayout("type", ActorType.GameObject)]
            public bool isFindObject = false;
            /// <summary>
            /// Picks the GetOnlyGameObject(s) handler calls over GetGameObject(s) in both Selected
            /// Data branches of GetFirstObject and GetObject.
            /// </summary>
            [EditorHelp("Only Game Objects", "Only use actual stored game objects, e.g. game objects of stored components will not be used.", "")]
            [EditorLayout(endCheckGroup = true)]
            public bool selectedOnlyGameObjects = false;
            /// <summary>
            /// Empty string means the object itself is used; otherwise SetObject, SetObjects,
            /// FindObject and both Player branches replace each object with
            /// TransformHelper.GetChildObject's result. Objects from selected data are not replaced
            /// by a child.
            /// </summary>
            [EditorHelp("Child Object", "A child object of the game object is used as actor object." +
                                        "\nLeave empty if you don't want to use a child object.", "")]
            [EditorInfo(expandWidth = true, separator = true)]
            public string childName = "";

            /// <summary>
            /// Performs the scene search when isFindObject is on, filling gameObjects directly and
            /// measuring from the machine user's position.
            /// </summary>
            [EditorLayout("isFindObject", true, endCheckGroup = true, endGroups = 2, autoInit = true)]
            public SchematicFindObjectSetting findObject;

            /// <summary>
            /// Supplies both the handlers and the key that the Selected Data branches read objects
            /// from.
            /// </summary>
            [EditorLayout("type", ActorType.SelectedData, autoInit = true)]
            public SchematicSelectedData selectedData;


            //Name/Portrait Settings

            [EditorHelp("Use Scene Object", "Use the content of a scene object for this actor, if available." +
                                            "\nIf the actor's object has a 'Scene Object' component, the name and portraits of the scene object will be used.", "")]
            [EditorInfo(separator = true, titleLabel = "Name/Portrait Settings")]
            public bool useSceneObject = false;

            /// <summary>
            /// GetName returns the localized actorName before any object is looked at, but
            /// GetShortName checks scene object content first. So with both flags on, the short
            /// name can come from the scene object while the name comes from here.
            /// </summary>
            [EditorHelp("Set Name", "Set the name of this actor." +
                                    "\nIf enabled, this overrides the name of a used 'Scene Object' component.", "")]
            public bool setName = false;
            /// <summary>
            /// GetPortrait searches these by typeID before any scene object, so a matching entry
            /// here always wins.
            /// </summary>
            [EditorArray(false, "Add Portrait", "Adds a portrait.", "", "Remove", "Removes this portrait.", "",
                         foldout = true, foldoutText = new [] { "Portrait", "This portrait is available in dialogue nodes.", "" })]
            public PortraitWithType[] portrait = new PortraitWithType[0];


            /// <summary>
            /// Cached actor objects, taken from the pool when the actor is created and not handed
            /// back by this class. It can hold null entries, and every reader skips them.
            /// </summary>
            private List<GameObject> gameObjects = Maki.Pooling.GameObjectLists.Get();
            /// <summary>
            /// Records that a search ran, even one that found nothing, so an empty list does not
            /// trigger a new search on each call until Clear resets it.
            /// </summary>
            private bool searched = false;


            /// <summary>
            /// Creates a new actor instance.
            /// </summary>
            public SchematicActor()
            {

            }

            /// <summary>
            /// Creates a new actor instance with the given actor type.
            /// </summary>
            /// <param name="t">The actor type.</param>
            public SchematicActor(ActorType t)
            {
                // Only the type is set; every other field keeps its default.
                type = t;
            }


            #region Mono Methods
            /// <summary>
            /// Removes all objects from the list.
            /// </summary>
            public void Clear()
            {
                if (gameObjects.Count > 0)
                {
                    gameObjects.Clear();
                }
                // Resetting the flag lets the next GetFirstObject or GetObject call on a Game
                // Object actor run FindObject again.
                searched = false;
            }
            #endregion

            #region Public Methods
            /// <summary>
            /// Sets a new actor object.
            /// </summary>
            /// <param name="obj">The actor object.</param>
            public void SetObject(GameObject obj)
            {
                // A null obj skips the child lookup but is still appended, which leaves a null
                // entry that the readers later skip.
                if (childName != "" && obj != null)
                {
                    obj = TransformHelper.GetChildObject(childName, obj);
                }

                gameObjects.Add(obj);
            }

            /// <summary>
            /// Sets new actor objects.
            /// </summary>
            /// <param name="obj">The actor objects.</param>
            public void SetObjects(GameObject[] obj)
            {
                // Child lookup overwrites the entries of the caller's own array in place before
                // they are added.
                if (childName != "" && obj != null)
                {
                    for (int i = 0; i < obj.Length; i++)
                    {
                        obj[i] = TransformHelper.GetChildObject(childName, obj[i]);
                    }
                }

                // Appends to the existing entries without clearing them, so repeated calls
                // accumulate objects.
                gameObjects.AddRange(obj);
            }

            /// <summary>
            /// Finds the actor where their object is.
            /// </summary>
            /// <param name="user">The game object the machine is played on (will recalculate the find position).</param>
            /// <param name="schematic">The current schematic.</param>
            public void FindObject(GameObject user, Schematic schematic)
            {
                if (isFindObject && findObject != null)
                {
                    if (gameObjects.Count > 0)
                    {
                        // Clearing first makes the search result replace earlier objects instead
                        // of adding to them.
                        gameObjects.Clear();
                    }

                    //Get object(s)
                    findObject.Find(user != null ? user.transform.position : Vector3.zero, schematic, gameObjects);

                    //Get object child object
                    if (childName != "")
                    {
                        // Null results from the search are left in place; only non-null entries
                        // are swapped for their child.
                        for (int i = 0; i < gameObjects.Count; i++)
                        {
                            if (gameObjects[i] != null)
                            {
                                gameObjects[i] = TransformHelper.GetChildObject(childName, gameObjects[i]);
                            }
                        }
                    }
                }
                // Set outside the if block, so a disabled search still counts as done.
                searched = true;
            }

            /// <summary>
            /// Gets the first object of the actor.
            /// </summary>
            /// <returns>The first object of the actor, can be null if no object was found.</returns>
            public GameObject GetFirstObject(Schematic schematic)
            {
                GameObject actorObj = null;

                if (ActorType.GameObject == type)
                {
                    //Search
                    if (gameObjects.Count == 0 && !searched)
                    {
                        // Lazy search, using the schematic's game object as the origin. For
                        // example, the first call on an empty list searches; if nothing is found,
                        // later calls see searched == true and skip the search until Clear.
                        FindObject(schematic.GameObject, schematic);
                    }

                    // Returns the first non-null entry; stays null if the list is empty or holds
                    // only nulls.
                    for (int i = 0; i < gameObjects.Count; i++)
                    {
                        if (gameObjects[i] != null)
                        {
                            actorObj = gameObjects[i];
                            break;
                        }
                    }
                }
                else if (ActorType.Player == type)
                {
                    // Read fresh on every call rather than cached, so it follows the current
                    // player.
                    actorObj = Maki.Game.Player.GameObject;

                    if (childName != "" && actorObj != null)
                    {
                        //Get player object child object
                        actorObj = TransformHelper.GetChildObject(childName, actorObj);
                    }
                }
                else if (ActorType.SelectedData == type)
                {
                    //Search handlers
                    List<SelectedDataHandler> temp = selectedData.GetHandlers(schematic);

                    if (temp.Count > 0)
                    {
                        // The key is evaluated only when there is at least one handler to ask.
                        string key = selectedData.key.GetValue(schematic);

                        for (int i = 0; i < temp.Count; i++)
                        {
                            if (temp[i] != null)
                            {
                                // Handlers are asked in order, and the loop stops at the first one
                                // that yields a non-null object.
                                actorObj = selectedOnlyGameObjects ? temp[i].GetOnlyGameObject(key) : temp[i].GetGameObject(key);

                                if (actorObj != null)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // The handler list goes back to its pool on every path through this branch,
                    // including when it was empty.
                    Maki.Pooling.SelectedDataHandlerLists.Add(temp);
                }
                else
                {
                    // Other actor types never search; they rely on SetObject or SetObjects having
                    // filled the list.
                    for (int i = 0; i < gameObjects.Count; i++)
                    {
                        if (gameObjects[i] != null)
                        {
                            actorObj = gameObjects[i];
                            break;
                        }
                    }
                }

                return actorObj;
            }

            /// <summary>
            /// Gets the objects of the actor.
            /// In default, this list is from the pool. Don't forget to add it again after using.
            /// </summary>
            /// <returns>The objects of the actor.</returns>
            public List<GameObject> GetObject(Schematic schematic)
            {
                // The returned list comes from the pool, and the caller owns it and must add it
                // back to Maki.Pooling.GameObjectLists.
                List<GameObject> actorObjects = Maki.Pooling.GameObjectLists.Get();

                if (ActorType.GameObject == type)
                {
                    //Search
                    if (gameObjects.Count == 0 && !searched)
                    {
                        FindObject(schematic.GameObject, schematic);
                    }

                    // Copies the cache's entries, null ones included, into the pooled list so the
                    // caller can return that list without touching the cache.
                    actorObjects.AddRange(gameObjects);
                }
                else if (ActorType.Player == type)
                {
                    // With no player object, the returned list stays empty.
                    if (Maki.Game.Player.GameObject != null)
                    {
                        actorObjects.Add(childName != "" ? TransformHelper.GetChildObject(childName, Maki.Game.Player.GameObject) : Maki.Game.Player.GameObject);
                    }
                }
                else if (ActorType.SelectedData == type)
                {
                    //Search handlers
                    List<SelectedDataHandler> temp = selectedData.GetHandlers(schematic);

                    if (temp.Count > 0)
                    {
                        string key = selectedData.key.GetValue(schematic);

                        for (int i = 0; i < temp.Count; i++)
                        {
                            if (temp[i] != null)
                            {
                                if (selectedOnlyGameObjects)
                                {
                                    // Each non-null handler appends to the same list by reference,
                                    // so the result collects the objects of all handlers, not just
                                    // the first.
                                    temp[i].GetOnlyGameObjects(key, ref actorObjects);
                                }
                                else
                                {
                                    temp[i].GetGameObjects(key, ref actorObjects);
                                }
                            }
                        }
                    }

                    Maki.Pooling.SelectedDataHandlerLists.Add(temp);
                }
                else
                {
                    actorObjects.AddRange(gameObjects);
                }

                return actorObjects;
            }

            /// <summary>
            /// Gets the name of the actor.
            /// </summary>
            /// <returns>The name of the actor.</returns>
            public string GetName(Schematic schematic)
            {
                if (setName)
                {
                    // Indexed by the current language, so actorName must have an entry for that
                    // language index.
                    return actorName[Maki.Game.Language];
                }

                if (useSceneObject)
                {
                    // The pooled list must be added back before each return; that is why the
                    // return inside the loop adds it back first.
                    List<GameObject> objs = GetObject(schematic);

                    //Scene object content
                    for (int i = 0; i < objs.Count; i++)
                    {
                        if (objs[i] != null)
                        {
                            // The first object that has content decides the name. If none has
                            // content, the name falls through to "" rather than the object's own
                            // name.
                            IContent content = ComponentHelper.GetContent(objs[i], ComponentScopeSingle.InChildren); //Only get the first content
                            if (content != null)
                            {
                                Maki.Pooling.GameObjectLists.Add(objs);
                                return content.Name;
                            }
                        }
                    }

                    Maki.Pooling.GameObjectLists.Add(objs);
                }
                else
                {
                    List<GameObject> objs = GetObject(schematic);

                    //Object content
                    for (int i = 0; i < objs.Count; i++)
                    {
                        if (objs[i] != null)
                        {
                            // The name is read before the list goes back to the pool, because the
                            // pool may hand the list out again.
                            string name = objs[i].name;
                            Maki.Pooling.GameObjectLists.Add(objs);
                            return name;
                        }
                    }

                    Maki.Pooling.GameObjectLists.Add(objs);
                }

                // Reached when no non-null object exists, or when scene object mode found no
                // content.
                return "";
            }

            /// <summary>
            /// Gets the short name of the actor.
            /// </summary>
            /// <returns>The short name of the actor.</returns>
            public string GetShortName(Schematic schematic)
            {
                // Scene object content gives the short name; in every other case the short name
                // equals GetName's result.
                if (useSceneObject)
                {
                    List<GameObject> objs = GetObject(schematic);

                    //Scene object content
                    for (int i = 0; i < objs.Count; i++)
                    {
                        if (objs[i] != null)
                        {
                            IContent content = ComponentHelper.GetContent(objs[i], ComponentScopeSingle.InChildren); //Only get the first content
                            if (content != null)
                            {
                                Maki.Pooling.GameObjectLists.Add(objs);
                                return content.ShortName;
                            }
                        }
                    }

                    Maki.Pooling.GameObjectLists.Add(objs);
                }

                // GetName fetches its own object list, so objects are resolved a second time on
                // this path.
                return GetName(schematic); //Same as name
            }

            /// <summary>
            /// Replace custom text codes.
            /// </summary>
            /// <param name="schematic">The current schematic.</param>
            /// <param name="text">The text with the custom text codes.</param>
            public void ReplaceCustomTextCodes(Schematic schematic, ref string text)
            {
                // Without scene object mode this method leaves text unchanged.
                if (useSceneObject)
                {
                    List<GameObject> objs = GetObject(schematic);

                    //Object textcodes
                    for (int i = 0; i < objs.Count; i++)
                    {
                        if (objs[i] != null)
                        {
                            // Unlike the name lookup, the loop does not stop at the first match.
                            // Every object's text codes get a turn in list order, and each sees
                            // the text as already changed by the ones before it.
                            ICustomTextCodes textCodes = ComponentHelper.GetTextCodes(objs[i], ComponentScopeSingle.InChildren); //Only get the first textcodes
                            if (textCodes != null)
                            {
                                textCodes.ReplaceCustomTextCodes(ref text);
                            }
                        }
                    }

                    Maki.Pooling.GameObjectLists.Add(objs);
                }
            }

            /// <summary>
            /// Gets a portrait.
            /// </summary>
            /// <param name="typeID">The portrait type ID.</param>
            /// <returns>The portrait with the given type id, can be null if no portrait was found.</returns>
            public Portrait GetPortrait(int typeID, Schematic schematic)
            {
                // The first configured portrait whose typeID matches is returned; duplicates later
                // in the array are never reached.
                for (int i = 0; i < portrait.Length; i++)
                {
                    if (portrait[i].typeID == typeID)
                    {
                        return portrait[i];
                    }
                }

                if (useSceneObject)
                {
                    List<GameObject> objs = GetObject(schematic);

                    //Object portrait
                    for (int i = 0; i < objs.Count; i++)
                    {
                        if (objs[i] != null)
                        {
                            // Unity's GetComponentsInChildren without includeInactive skips
                            // components on inactive game objects, and the SceneObjectActive check
                            // below filters further.
                            SceneObjectComponent[] sceneObject = objs[i].GetComponentsInChildren<SceneObjectComponent>();
                            if (sceneObject != null)
                            {
                                for (int ii = 0; ii < sceneObject.Length; ii++)
                                {
                                    if (sceneObject[ii] != null && sceneObject[ii].SceneObjectActive)
                                    {
                                        // Returns the first non-null portrait from the first
                                        // active scene object that has one, searching objects in
                                        // list order.
                                        Portrait tempPortrait = sceneObject[ii].GetPortrait(typeID); //Only get the first scene object of the first object with one

                                        if (tempPortrait != null)
                                        {
                                            Maki.Pooling.GameObjectLists.Add(objs);
                                            return tempPortrait;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    Maki.Pooling.GameObjectLists.Add(objs);
                }

                // Null when neither the configured portraits nor any scene object supplied the
                // typeID.
                return null;
            }
            #endregion
        }
    }
}
