namespace Makinom {
  using System.Collections.Generic;
  using Makinom.Behaviours;
  using UnityEngine;
  using UnityEngine.Networking;
  
  public static class ComponentHelper {

    /**
     * Returns true if the unity object argument exists, else return false. Notice that most unity object references,
     * use a fake null and will return true even though it has been destroyed. You should set a destroyed object or a
     * unity object that does not hold a reference to null.
     */
    public static bool IsAlive(object obj) {
      if (obj is Object) {
        if ((Object)obj != null) {
          return true;
        } else {
          return false;
        }
      } else if (obj != null) {
        return true;
      } else {
        return false;
      }
    }

    /**
     * Returns the first game object in the list, that is not a fake null.
     */
    public static GameObject GetFirstObject(List<GameObject> list) {
      for (int i = 0; i < list.Count; i++) {
        if (list[i] != null) {
          return list[i];
        }
      }
      return null;
    }

    /**
     * Returns the component belonging to the game object, searched in the component scope.
     */
    public static T Get<T>(GameObject gameObject, ComponentScopeSingle scope) where T : Component {
      if (gameObject != null) {
        if (scope == ComponentScopeSingle.InObject) {
          return gameObject.GetComponent<T>();
        } else if (ComponentScopeSingle.InChildren == scope) {
          return gameObject.GetComponentInChildren<T>();
        } else if (ComponentScopeSingle.InParent == scope) {
          return gameObject.GetComponentInParent<T>();
        } else if (ComponentScopeSingle.FromRoot == scope) {
          return gameObject.transform.root.GetComponentInChildren<T>();
        }
      }
      return null;
    }

    /**
     * Returns the component belonging to the first game object in the list, searched in the component scope.
     */
    public static T Get<T>(List<GameObject> list, ComponentScopeSingle scope) where T : Component {
      if (list != null) {
        for (int i = 0; i < list.Count; i++) {
          if (list[i] != null) {
            if (scope == ComponentScopeSingle.InObject) {
              return list[i].GetComponent<T>();
            } else if (ComponentScopeSingle.InChildren == scope) {
              return list[i].GetComponentInChildren<T>();
            } else if (ComponentScopeSingle.InParent == scope) {
              return list[i].GetComponentInParent<T>();
            } else if (ComponentScopeSingle.FromRoot == scope) {
              return list[i].transform.root.GetComponentInChildren<T>();
            }
          }
        }
      }
      return null;
    }

    /**
     * Returns the component with the name, that is belonging to the game object, searched in the component scope.
     */
    public static Component Get(GameObject gameObject, ComponentScopeSingle scope, string componentName) {
      if (gameObject != null) {
        System.Type type = TypeHandler.GetType(componentName, typeof(Component));
        if (type != null) {
          if (scope == ComponentScopeSingle.InObject) {
            return gameObject.GetComponent(type);
          } else if (ComponentScopeSingle.InChildren == scope) {
            return gameObject.GetComponentInChildren(type);
          } else if (ComponentScopeSingle.InParent == scope) {
            return gameObject.GetComponentInParent(type);
          } else if (ComponentScopeSingle.FromRoot == scope) {
            return gameObject.transform.root.GetComponentInChildren(type);
          }
        }
      }
      return null;
    }

    /**
     * Returns the component with the name, belonging to the first game object in the list, searched in the component scope.
     */
    public static Component Get(List<GameObject> list, ComponentScopeSingle scope, string componentName) {
      if (list != null) {
        for (int i = 0; i < list.Count; i++) {
          if (list[i] != null) {
            System.Type type = TypeHandler.GetType(componentName, typeof(Component));
            if (type != null) {
              if (scope == ComponentScopeSingle.InObject) {
                return list[i].GetComponent(type);
              } else if (ComponentScopeSingle.InChildren == scope) {
                return list[i].GetComponentInChildren(type);
              } else if (ComponentScopeSingle.InParent == scope) {
                return list[i].GetComponentInParent(type);
              } else if (ComponentScopeSingle.FromRoot == scope) {
                return list[i].transform.root.GetComponentInChildren(type);
              }
            }
          }
        }
      }
      return null;
    }

    /**
     * Returns true if the scope is a single component scope.
     */
    public static bool IsSingleScope(ComponentScope scope) {
      return scope == ComponentScope.Single || ComponentScope.InChildren == scope || ComponentScope.InParent == scope || ComponentScope.FromRoot == scope;
    }

    /**
     * Returns the single component scope matching the scope.
     */
    public static ComponentScopeSingle ToSingleScope(ComponentScope scope) {
      if (scope == ComponentScope.Single || ComponentScope.All == scope) {
        return ComponentScopeSingle.InObject;
      } else if (ComponentScope.InChildren == scope || ComponentScope.AllInChildren == scope) {
        return ComponentScopeSingle.InChildren;
      } else if (ComponentScope.InParent == scope || ComponentScope.AllInParent == scope) {
        return ComponentScopeSingle.InParent;
      } else if (ComponentScope.FromRoot == scope || ComponentScope.AllFromRoot == scope) {
        return ComponentScopeSingle.FromRoot;
      }
      return ComponentScopeSingle.InObject;
    }

    /**
     * Returns the scope from a single component scope.
     */
    public static ComponentScope FromSingleScope(ComponentScopeSingle scope) {
      if (scope == ComponentScopeSingle.InObject) {
        return ComponentScope.Single;
      } else if (ComponentScopeSingle.InChildren == scope) {
        return ComponentScope.InChildren;
      } else if (ComponentScopeSingle.InParent == scope) {
        return ComponentScope.InParent;
      } else if (ComponentScopeSingle.FromRoot == scope) {
        return ComponentScope.FromRoot;
      }
      return ComponentScope.Single;
    }

    /**
     * Returns the component belonging to the game object, searched in the component scope.
     */
    public static T GetSingle<T>(GameObject gameObject, ComponentScope scope) where T : Component {
      if (gameObject != null) {
        if (scope == ComponentScope.Single) {
          return gameObject.GetComponent<T>();
        } else if (ComponentScope.InChildren == scope) {
          return gameObject.GetComponentInChildren<T>();
        } else if (ComponentScope.InParent == scope) {
          return gameObject.GetComponentInParent<T>();
        } else if (ComponentScope.FromRoot == scope) {
          return gameObject.transform.root.GetComponentInChildren<T>();
        }
      }
      return null;
    }

    /**
     * Returns the components belonging to the game object, searched in the component scope.
     */
    public static T[] GetAll<T>(GameObject gameObject, ComponentScope scope) where T : Component {
      if (gameObject != null) {
        if (ComponentScope.All == scope) {
          return gameObject.GetComponents<T>();
        } else if (ComponentScope.AllInChildren == scope) {
          return gameObject.GetComponentsInChildren<T>();
        } else if (ComponentScope.AllInParent == scope) {
          return gameObject.GetComponentsInParent<T>();
        } else if (ComponentScope.AllFromRoot == scope) {
          return gameObject.transform.root.GetComponentsInChildren<T>();
        }
      }
      return null;
    }

    /**
     * Returns the component with the name, that is belonging to the game object, searched in the component scope.
     */
    public static Component GetSingle(GameObject gameObject, ComponentScope scope, string componentName) {
      if (gameObject != null) {
        System.Type type = TypeHandler.GetType(componentName, typeof(Component));
        if (type != null) {
          if (scope == ComponentScope.Single) {
            return gameObject.GetComponent(type);
          } else if (ComponentScope.InChildren == scope) {
            return gameObject.GetComponentInChildren(type);
          } else if (ComponentScope.InParent == scope) {
            return gameObject.GetComponentInParent(type);
          } else if (ComponentScope.FromRoot == scope) {
            return gameObject.transform.root.GetComponentInChildren(type);
          }
        }
      }
      return null;
    }

    /**
     * Returns the components with the name, that are belonging to the game object, searched in the component scope.
     */
    public static Component[] GetAll(GameObject gameObject, ComponentScope scope, string componentName) {
      if (gameObject != null) {
        System.Type type = TypeHandler.GetType(componentName, typeof(Component));
        if (type != null) {
          if (ComponentScope.All == scope) {
            return gameObject.GetComponents(type);
          } else if (ComponentScope.AllInChildren == scope) {
            return gameObject.GetComponentsInChildren(type);
          } else if (ComponentScope.AllInParent == scope) {
            return gameObject.GetComponentsInParent(type);
          } else if (ComponentScope.AllFromRoot == scope) {
            return gameObject.transform.root.GetComponentsInChildren(type);
          }
        }
      }
      return null;
    }

    /**
     * Returns the components belonging to the game objects, searched in the component scope.
     */
    public static List<T> Get<T>(List<GameObject> gameObject, ComponentScope scope) where T : Component {
      List<T> list = new List<T>();
      if (gameObject != null) {
        for (int i = 0; i < gameObject.Count; i++) {
          if (gameObject[i] != null) {
            if (scope == ComponentScope.Single) {
              T comp = gameObject[i].GetComponent<T>();
              if (comp != null) {
                list.Add(comp);
              }
            } else if (ComponentScope.InChildren == scope) {
              T comp = gameObject[i].GetComponentInChildren<T>();
              if (comp != null) {
                list.Add(comp);
              }
            } else if (ComponentScope.InParent == scope) {
              T comp = gameObject[i].GetComponentInParent<T>();
              if (comp != null) {
                list.Add(comp);
              }
            } else if (ComponentScope.FromRoot == scope) {
              T comp = gameObject[i].transform.root.GetComponentInChildren<T>();
              if (comp != null) {
                list.Add(comp);
              }
            } else if (ComponentScope.All == scope) {
              list.AddRange(gameObject[i].GetComponents<T>());
            } else if (ComponentScope.AllInChildren == scope) {
              list.AddRange(gameObject[i].GetComponentsInChildren<T>());
            } else if (ComponentScope.AllInParent == scope) {
              list.AddRange(gameObject[i].GetComponentsInParent<T>());
            } else if (ComponentScope.AllFromRoot == scope) {
              list.AddRange(gameObject[i].transform.root.GetComponentsInChildren<T>());
            }
          }
        }
      }
      return list;
    }

    /**
     * Returns the components with the name, that are belonging to the game objects, searched in the component scope.
     */
    public static List<Component> Get(List<GameObject> gameObject, ComponentScope scope, string componentName) {
      List<Component> list = new List<Component>();
      if (gameObject != null) {
        System.Type type = TypeHandler.GetType(componentName, typeof(Component));
        if (type != null) {
          for (int i =0; i < gameObject.Count; i++) {
            if (gameObject[i] != null) {
              if (scope == ComponentScope.Single) {
                Component comp = gameObject[i].GetComponent(type);
                if (comp != null) {
                  list.Add(comp);
                }
              } else if (ComponentScope.InChildren == scope) {
                Component comp = gameObject[i].GetComponentInChildren(type);
                if (comp != null) {
                  list.Add(comp);
                }
              } else if (ComponentScope.InParent == scope) {
                Component comp = gameObject[i].GetComponentInParent(type);
                if (comp != null) {
                  list.Add(comp);
                }
              } else if (ComponentScope.FromRoot == scope) {
                Component comp = gameObject[i].transform.root.GetComponentInChildren(type);
                if (comp != null) {
                  list.Add(comp);
                }
              } else if (ComponentScope.All == scope) {
                list.AddRange(gameObject[i].GetComponents(type));
              } else if (ComponentScope.AllInChildren == scope) {
                list.AddRange(gameObject[i].GetComponentsInChildren(type));
              } else if (ComponentScope.AllInParent == scope) {
                list.AddRange(gameObject[i].GetComponentsInParent(type));
              } else if (ComponentScope.AllFromRoot == scope) {
                list.AddRange(gameObject[i].transform.root.GetComponentsInChildren(type));
              }
            }
          }
        }
      }
      return list;
    }

    /**
     * Returns the game object component, adding it if it doesn't exist.
     */
    public static T Get<T>(GameObject gameObject) where T : Component {
      if (gameObject != null) {
        T comp = gameObject.GetComponent<T>();
        if (comp == null) {
          comp = gameObject.AddComponent<T>();
        }
        return comp;
      }
      return null;
    }

    /**
     * Returns the first game object component in the list.
     */
    public static T GetFirst<T>(List<GameObject> list) where T : Component {
      if (list != null) {
        for (int i = 0; i < list.Count; i++) {
          if (list[i] != null) {
            T comp = list[i].GetComponent<T>();
            if (comp != null) {
              return comp;
            }
          }
        }
      }
      return null;
    }

    /**
     * Returns the game object components in the list.
     */
    public static List<T> GetAll<T>(List<GameObject> list) where T : Component {
      List<T> comps = new List<T>();
      if (list != null) {
        for (int i = 0; i < list.Count; i++) {
          if (list[i] != null) {
            T comp = list[i].GetComponent<T>();
            if (comp != null) {
              comps.Add(comp);
            }
          }
        }
      }
      return comps;
    }

    /**
     * Returns the game object component. The search searches in its children as well.
     */
    public static T GetInChildren<T>(GameObject gameObject) where T : Component {
      if (gameObject != null) {
        T comp = gameObject.GetComponent<T>();
        if (comp == null) {
          comp = gameObject.GetComponentInChildren<T>();
        }
        return comp;
      }
      return null;
    }

    /**
     * Returns the first game object component in the list. The search searches in its children as well.
     */
    public static T GetInChildren<T>(List<GameObject> list) where T : Component {
      if (list != null) {
        for (int i = 0; i < list.Count; i++) {
          if (list[i] != null) {
            T comp = list[i].GetComponent<T>();
            if (comp == null) {
              comp = list[i].GetComponentInChildren<T>();
            }
            if (comp != null) {
              return comp;
            }
          }
        }
      }
      return null;
    }

    /**
     * Returns the game object component with the name.
     */
    public static Component Get(GameObject gameObject, string componentName) {
      System.Type type = TypeHandler.GetType(componentName, typeof(Component));
      if (type != null) {
        return gameObject.GetComponent(type);
      }
      return null;
    }

    /**
     * Returns the game object components with the name.
     */
    public static Component[] GetAll(GameObject gameObject, string componentName) {
      System.Type type = TypeHandler.GetType(componentName, typeof(Component));
      if (type != null) {
        return gameObject.GetComponents(type);
      }
      return null;
    }

    /**
     * Returns the game object component with the name. The search searches in its children as well.
     */
    public static Component GetInChildren(GameObject gameObject, string componentName) {
      Component comp = null;
      System.Type type = TypeHandler.GetType(componentName, typeof(Component));
      if (type != null) {
        comp = gameObject.GetComponent(type);
        if (comp == null) {
          comp = gameObject.GetComponentInChildren(type);
        }
      }
      return comp;
    }

    /**
     * Returns the game object components with the name. The search searches in its children as well.
     */
    public static Component[] GetAllInChildren(GameObject gameObject, string componentName) {
      System.Type type = TypeHandler.GetType(componentName, typeof(Component));
      if (type != null) {
        return gameObject.GetComponentsInChildren(type);
      }
      return null;
    }

    /**
     * Adds the component with the name to the game object and returns it.
     */
    public static Component Add(GameObject gameObject, string componentName) {
      System.Type type = TypeHandler.GetType(componentName, typeof(Component));
      if (type != null) {
        return gameObject.AddComponent(type);
      }
      return null;
    }

    /**
     * Returns the first active content component of the game object, searched in the component scope.
     */
    public static IContent GetContent(GameObject gameObject, ComponentScopeSingle scope) {
      if (gameObject != null) {
        Makinom.Behaviours.SceneObjectComponent[] objects = null;
        if (scope == ComponentScopeSingle.InObject) {
          objects = gameObject.GetComponents<Makinom.Behaviours.SceneObjectComponent>();
        } else if (ComponentScopeSingle.InChildren == scope) {
          objects = gameObject.GetComponentsInChildren<Makinom.Behaviours.SceneObjectComponent>();
        } else if (ComponentScopeSingle.InParent == scope) {
          objects = gameObject.GetComponentsInParent<Makinom.Behaviours.SceneObjectComponent>();
        } else if (ComponentScopeSingle.FromRoot == scope) {
          objects = gameObject.transform.root.GetComponentsInChildren<Makinom.Behaviours.SceneObjectComponent>();
        }
        if (objects != null) {
          for (int i = 0; i < objects.Length; i++) {
            if (objects[i] != null && objects[i].SceneObjectActive) {
              return objects[i];
            }
          }
        }
      }
      return null;
    }

    /**
     * Returns the first content component found in the game objects of the list, searched in the component scope.
     */
    public static IContent GetFirstContent(List<GameObject> list, ComponentScopeSingle scope) {
      for (int i = 0; i < list.Count; i++) {
        IContent comp = ComponentHelper.GetContent(list[i], scope);
        if (comp != null) {
          return comp;
        }
      }
      return null;
    }

    /**
     * Returns the first active text codes component of the game object, searched in the component scope.
     */
    public static ICustomTextCodes GetTextCodes(GameObject gameObject, ComponentScopeSingle scope) {
      if (gameObject != null) {
        Makinom.Behaviours.SceneObjectComponent[] objects = null;
        if (scope == ComponentScopeSingle.InObject) {
          objects = gameObject.GetComponents<Makinom.Behaviours.SceneObjectComponent>();
        } else if (ComponentScopeSingle.InChildren == scope) {
          objects = gameObject.GetComponentsInChildren<Makinom.Behaviours.SceneObjectComponent>();
        } else if (ComponentScopeSingle.InParent == scope) {
          objects = gameObject.GetComponentsInParent<Makinom.Behaviours.SceneObjectComponent>();
        } else if (ComponentScopeSingle.FromRoot == scope) {
          objects = gameObject.transform.root.GetComponentsInChildren<Makinom.Behaviours.SceneObjectComponent>();
        }
        if (objects != null) {
          for (int i = 0; i < objects.Length; i++) {
            if (objects[i] != null && objects[i].SceneObjectActive) {
              return objects[i];
            }
          }
        }
      }
      return null;
    }

    /**
     * Returns the first text codes found in the game objects of the list, searched in the component scope.
     */
    public static ICustomTextCodes GetFirstTextCodes(List<GameObject> list, ComponentScopeSingle scope) {
      for (int i = 0; i < list.Count; i++) {
        ICustomTextCodes comp = ComponentHelper.GetTextCodes(list[i], scope);
        if (comp != null) {
          return comp;
        }
      }
      return null;
    }

    /**
     * Returns the velocity of the game object rigid body.
     */
    public static Vector3 GetRigidbodyVelocity(GameObject gameObject) {
      if (gameObject != null) {
        Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
        if (rigidbody != null) {
          return rigidbody.velocity;
        }
        Rigidbody2D rigidbody2D = gameObject.GetComponent<Rigidbody2D>();
        if (rigidbody2D != null) {
          return rigidbody2D.velocity;
        }
      }
      return Vector3.zero;
    }

    /**
     * Enables or disables the game object particle emitter or particle system component, searched in the component scope.
     */
    public static void EmitParticles(GameObject gameObject, bool emit, ComponentScope scope) {
      if (gameObject != null) {
        // Single
        if (IsSingleScope(scope)) {
          ParticleEmitter emitter = ComponentHelper.GetSingle<ParticleEmitter>(gameObject, scope);
          if (emitter != null) {
            emitter.emit = emit;
          }
          ParticleSystem system = ComponentHelper.GetSingle<ParticleSystem>(gameObject, scope);
          if (system != null) {
            if (emit) {
              system.Play(true);
            } else {
              system.Stop(true);
            }
          }
        // Multi
        } else {
          ParticleEmitter[] emitters = ComponentHelper.GetAll<ParticleEmitter>(gameObject, scope);
          if (emitters != null) {
            for (int i = 0; i < emitters.Length; i++) {
              emitters[i].emit = emit;
            }
          }
          ParticleSystem[] systems = ComponentHelper.GetAll<ParticleSystem>(gameObject, scope);
          if (systems != null) {
            for (int i = 0; i < systems.Length; i++) {
              if (emit) {
                systems[i].Play(true);
              } else {
                systems[i].Stop(true);
              }
            }
          }
        }
      }
    }

    /**
     * Enables or disables the particles after the time has passed.
     */
    public static System.Collections.IEnumerator EmitParticlesAfter(GameObject gameObject, bool emit, float time, ComponentScope scope) {
      if (gameObject != null) {
        yield return new WaitForSeconds(time > 0 ? time : 0);
        ComponentHelper.EmitParticles(gameObject, emit, scope);
      }
    }

    /**
     * Enables or disables the game object particle emitter or particle system component and destroys the game object,
     * after the destroy time if it is greater than 0.
     */
    public static void EmitParticles(GameObject gameObject, bool emit, float destroyTime, ComponentScope scope) {
      if (gameObject != null) {
        ComponentHelper.EmitParticles(gameObject, emit, scope);
        if (destroyTime > 0) {
          TransformHelper.Destroy(gameObject, destroyTime);
        } else {
          TransformHelper.Destroy(gameObject);
        }
      }
    }

    /**
     * Returns the network identity component.
     */
    public static NetworkIdentity GetNetworkIdentity(GameObject gameObject) {
      NetworkIdentity identity = null;
      if (gameObject != null) {
        identity = gameObject.GetComponent<NetworkIdentity>();
        if (identity == null) {
          identity = gameObject.GetComponentInParent<NetworkIdentity>();
          if (identity == null) {
            identity = gameObject.transform.root.GetComponentInChildren<NetworkIdentity>();
          }
        }
      }
      return identity;
    }

    /**
     * Returns the network asset ID.
     */
    public static NetworkHash128 GetNetworkAssetID(GameObject gameObject) {
      NetworkIdentity identity = null;
      if (gameObject != null) {
        identity = gameObject.GetComponent<NetworkIdentity>();
        if (identity == null) {
          identity = gameObject.GetComponentInParent<NetworkIdentity>();
          if (identity == null) {
            identity = gameObject.transform.root.GetComponentInChildren<NetworkIdentity>();
          }
        }
        return identity != null ? identity.assetId : new NetworkHash128();
      }
      return new NetworkHash128();
    }

    public static NetworkInstanceId GetNetworkInstanceID(GameObject gameObject) {
      NetworkIdentity identity = null;
      if (gameObject != null) {
        identity = gameObject.GetComponent<NetworkIdentity>();
        if (identity == null) {
          identity = gameObject.GetComponentInParent<NetworkIdentity>();
          if (identity == null) {
            identity = gameObject.transform.root.GetComponentInChildren<NetworkIdentity>();
          }
        }
        return identity != null ? identity.netId : new NetworkInstanceId();
      }
      return new NetworkInstanceId();
    }
  }
}
