/*
 * Copies data from network connections, network players, animator states and 3D or 2D collisions
 * into a VariableHandler under fixed key names. Each method creates a handler when given null,
 * writes its values into it and returns that same handler. Several calls can therefore fill one
 * handler, or a caller can start from nothing and keep the returned one.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

namespace Makinom {
    /// <summary>
    /// Class to help filling variables with relevant data.
    /// </summary>
    public static class VariableHelper {
        /// <summary>
        /// Adds the default network connection information to the given variable handler.
        /// Will create a new variable handler, if none is given.
        /// </summary>
        public static VariableHandler AddNetworkConnection(NetworkConnection conn, VariableHandler handler) {
            if (handler == null) {
                handler = new VariableHandler();
            }
            
            // conn must not be null, since every value is read from it.
            handler.Set("isReady", conn.isReady);
            handler.Set("connectionId", conn.connectionId);
            handler.Set("hostId", conn.hostId);
            handler.Set("address", conn.address);
            
            return handler;
        }
        /// <summary>
        /// Adds the given network player information to the specified handler.
        /// Will create a new variable handler, if none is given.
        /// </summary>
        public static VariableHandler AddPlayerInfo(NetworkPlayer player, VariableHandler handler) {
            if (handler == null) {
                handler = new VariableHandler();
            }
            
            // player supplies all five values, and its fields are stored under keys of the same
            // names.
            handler.Set("externalPort", player.externalPort);
            handler.Set("port", player.port);
            handler.Set("externalIP", player.externalIP);
            handler.Set("guid", player.guid);
            handler.Set("ipAddress", player.ipAddress);
            
            return handler;
        }
        /// <summary>
        /// Adds the given animator state information to the specified handler.
        /// Will create a new variable handler, if none is given.
        /// </summary>
        public static VariableHandler AddStateInfo(AnimatorStateInfo stateInfo, int layerIndex, VariableHandler handler) {
            if (handler == null) {
                handler = new VariableHandler();
            }
            
            // layerIndex comes from the caller, because it is stored next to the state's hashes,
            // length, normalized time and loop flag.
            handler.Set("layerIndex", layerIndex);
            handler.Set("fullPathHash", stateInfo.fullPathHash);
            handler.Set("shortNameHash", stateInfo.shortNameHash);
            handler.Set("tagHash", stateInfo.tagHash);
            handler.Set("length", stateInfo.length);
            handler.Set("normalizedTime", stateInfo.normalizedTime);
            handler.Set("loop", stateInfo.loop);
            
            return handler;
        }
        /// <summary>
        /// Adds the given collision information to the specified handler.
        /// Will create a new variable handler, if none is given.
        /// </summary>
        public static VariableHandler AddCollisionInfo(Collision collision, VariableHandler handler) {
            if (handler == null) {
                handler = new VariableHandler();
            }
            
            // The normal and point lists are parallel and indexed by contact, so entry i of each
            // comes from contact i. A collision with no contacts stores two empty lists.
            handler.Set("relativeVelocity", collision.relativeVelocity);
            
            List<Vector3> normals = new List<Vector3>();
            List<Vector3> points = new List<Vector3>();
            
            for (int i = 0; i < collision.contacts.Length; i++) {
                normals.Add(collision.contacts[i].normal);
                points.Add(collision.contacts[i].point);
            }
            
            handler.Lists.SetList("normal", normals);
            handler.Lists.SetList("point", points);
            
            return handler;
        }
        /// <summary>
        /// Adds the given collision information to the specified handler.
        /// Will create a new variable handler, if none is given.
        /// </summary>
        public static VariableHandler AddCollision2DInfo(Collision2D collision, VariableHandler handler) {
            if (handler == null) {
                handler = new VariableHandler();
            }
            
            handler.Set("relativeVelocity", collision.relativeVelocity);
            
            // The lists are typed Vector3 so that the 2D method stores the same list type as the
            // 3D one.
            List<Vector3> normals = new List<Vector3>();
            List<Vector3> points = new List<Vector3>();
            
            for (int i = 0; i < collision.contacts.Length; i++) {
                // The 2D normals and points are Vector2 and convert implicitly to Vector3 with z
                // set to 0, so a point (1, 2) is stored as (1, 2, 0).
                normals.Add(collision.contacts[i].normal);
                points.Add(collision.contacts[i].point);
            }
            
            handler.Lists.SetList("normal", normals);
            handler.Lists.SetList("point", points);
            
            return handler;
        }
    }
}
