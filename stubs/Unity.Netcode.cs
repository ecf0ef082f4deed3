// Stand-in for Netcode for GameObjects (Unity.Netcode): only the members that this project calls.
// There is no transport: a [ClientRpc] method runs where it is called, as on a host.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Unity.Netcode
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute
    {
    }

    public abstract class NetworkBehaviour : MonoBehaviour
    {
        public bool IsServer { get; internal set; }

        public virtual void OnNetworkSpawn()
        {
        }

        public virtual void OnNetworkDespawn()
        {
        }
    }

    public class NetworkObject : MonoBehaviour
    {
        private IEnumerable<NetworkBehaviour> Behaviours => gameObject.Components.OfType<NetworkBehaviour>();

        /// <summary>Spawns the object as the server's.</summary>
        public void Spawn() => Spawn(true);

        /// <summary>Stand-in only: spawns the object as a client's copy of the server's.</summary>
        public void SpawnAsClient() => Spawn(false);

        private void Spawn(bool isServer)
        {
            foreach (var behaviour in Behaviours)
            {
                behaviour.IsServer = isServer;
                behaviour.OnNetworkSpawn();
            }
        }

        public void Despawn()
        {
            foreach (var behaviour in Behaviours)
            {
                behaviour.OnNetworkDespawn();
            }
        }
    }

    public class NetworkVariable<T>
    {
        public delegate void OnValueChangedDelegate(T previousValue, T newValue);

        public OnValueChangedDelegate OnValueChanged;
        private T _value;

        public NetworkVariable(T value)
        {
            _value = value;
        }

        public T Value
        {
            get => _value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value))
                {
                    return;
                }
                var previous = _value;
                _value = value;
                OnValueChanged?.Invoke(previous, value);
            }
        }
    }
}
