/*
 * Relays each UNet lifecycle callback this NetworkBehaviour receives to every AutoMachineComponent
 * on the same GameObject by calling the method of the same name on each. The components are looked
 * up again on every callback, so ones added after spawn are reached too.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Behaviours{
    public class MakinomNetworkForwardComponent : NetworkBehaviour{
        
        public override void OnNetworkDestroy()
        {
            // GetComponents searches only this GameObject, not its children.
            foreach (AutoMachineComponent c in GetComponents<AutoMachineComponent>()){ c.OnNetworkDestroy(); }
        }

        public override void OnStartAuthority()
        {
            foreach (AutoMachineComponent c in GetComponents<AutoMachineComponent>()){ c.OnStartAuthority(); }
        }

        public override void OnStartClient()
        {
            foreach (AutoMachineComponent c in GetComponents<AutoMachineComponent>()){ c.OnStartClient(); }
        }

        public override void OnStartLocalPlayer()
        {
            foreach (AutoMachineComponent c in GetComponents<AutoMachineComponent>()){ c.OnStartLocalPlayer(); }
        }

        public override void OnStartServer()
        {
            foreach (AutoMachineComponent c in GetComponents<AutoMachineComponent>()){ c.OnStartServer(); }
        }
    }

}
