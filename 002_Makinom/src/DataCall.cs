/*
 * Carries the acting object, the targeted object and the input ID into value lookups such as
 * FloatValue.GetValue. Each constructor fills in what the caller leaves out from global state: the
 * player's game object for user and target, and Maki.Control.InputID for the ID.
 */
using UnityEngine;

namespace Makinom
{
    /// <summary>
    /// Defines all data that is need to fetch data.
    /// </summary>
    public class DataCall
    {
        public GameObject user = null;
        public GameObject target = null;
        public int inputID = 0;

        public DataCall()
        {
            // Outside play mode the player and control state are not read, so user and target stay
            // null and inputID stays 0.
            if (Application.isPlaying)
            {
                this.user = Maki.Game.Player.GameObject;
                this.target = this.user;
                this.inputID = Maki.Control.InputID;
            }
        }
        
        public DataCall(GameObject gameObject)
        {
            // A single object acts as both user and target.
            this.user = gameObject;
            this.target = gameObject;
            if (Application.isPlaying)
            {
                this.inputID = Maki.Control.InputID;
            }
        }
        
        public DataCall(int inputID)
        {
            if (Application.isPlaying)
            {
                this.user = Maki.Game.Player.GameObject;
                this.target = this.user;
            }
            this.inputID = inputID;
        }
        
        public DataCall(GameObject gameObject, int inputID)
        {
            this.user = gameObject;
            this.target = gameObject;
            this.inputID = inputID;
        }
        
        public DataCall(GameObject user, GameObject target)
        {
            this.user = user;
            this.target = target;
            // This constructor reads the global input ID whatever the play state, while the other
            // constructors fill it in only during play.
            this.inputID = Maki.Control.InputID;
        }
        
        public DataCall(GameObject user, GameObject target, int inputID)
        {
            this.user = user;
            this.target = target;
            this.inputID = inputID;
        }
    }
}
