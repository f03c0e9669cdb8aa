// Stand-in for the Unity engine's UNet, plain, for one process that is server and local client
// at once (host mode): commands and RPCs simply run in place, as they do on a host.
using System;
using System.Linq;

namespace UnityEngine.Networking
{
    /// <summary>
    /// A networked script.
    /// </summary>
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer
        {
            get { return NetworkServer.active; }
        }

        public bool isLocalPlayer
        {
            get { return ReferenceEquals(gameObject, Host._localPlayer); }
        }

        public virtual void OnStartServer()
        {
        }

        public virtual void OnStartLocalPlayer()
        {
        }
    }

    /// <summary>
    /// The server side of the host.
    /// </summary>
    public static class NetworkServer
    {
        public static bool active { get; internal set; }

        /// <summary>
        /// Spawns an instantiated object on the network: its scripts get OnStartServer.
        /// </summary>
        public static void Spawn(GameObject obj)
        {
            foreach (NetworkBehaviour behaviour in obj._components.OfType<NetworkBehaviour>().ToList())
                behaviour.OnStartServer();
        }

        public static void Destroy(GameObject obj)
        {
            Object.Destroy(obj);
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ServerAttribute : Attribute { }
}
