using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using Evvavo;
using Evvavo.Public;
using Evvavo.Types.EvvavoAudio_5224d1b14af24efa86f01b8fcc1065c3;
using Unity.Netcode;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Does the platform's part: builds the audio object, spawns it as the server's and a copy as
    /// a client's, makes the wrapper and runs logic lines read from standard input.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var length = float.Parse(args[0], CultureInfo.InvariantCulture);
            var server = Build(length);
            var client = Build(length);
            PassChanges(server.GetComponent<NetworkEvvavoAudio>(), client.GetComponent<NetworkEvvavoAudio>());
            server.GetComponent<NetworkObject>().Spawn();
            client.GetComponent<NetworkObject>().SpawnAsClient();

            var wrapper = new EvvavoAudioWrapper(server);
            wrapper.OnComplete += () => Console.WriteLine("playback was ended");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Run(wrapper, client.GetComponent<EvvavoAudio>(), line);
            }
        }

        /// <summary>Builds the object as the platform's object builder does.</summary>
        public static GameObject Build(float length)
        {
            var gameObject = new GameObject("Audio");
            const int frequency = 44100;
            gameObject.AddComponent<AudioSource>().clip = AudioClip.Create("clip", (int)(length * frequency), 1, frequency, false);
            gameObject.AddComponent<EvvavoAudio>();
            var descriptor = gameObject.AddComponent<EvvavoObjectDescriptor>();
            descriptor.Components.Add(new EvvavoObjectDescriptor.Entry { Name = "EvvavoAudioSync_0", Component = gameObject.AddComponent<NetworkEvvavoAudio>() });
            descriptor.Components.Add(new EvvavoObjectDescriptor.Entry { Name = "NetworkObject_0", Component = gameObject.AddComponent<NetworkObject>() });
            return gameObject;
        }

        /// <summary>For want of a transport, passes each change of the server's variables to the client's.</summary>
        public static void PassChanges(NetworkEvvavoAudio server, NetworkEvvavoAudio client)
        {
            server.SetLoopedOption.OnValueChanged += (previous, value) => client.SetLoopedOption.Value = value;
            server.Volume.OnValueChanged          += (previous, value) => client.Volume.Value = value;
            server.Speed.OnValueChanged           += (previous, value) => client.Speed.Value = value;
        }

        /// <summary>
        /// "Name value" sets a variable or calls an action with that argument; "Name" prints a
        /// variable or a checker's answer, or runs an action; "wait seconds" runs the engine's frames.
        /// </summary>
        public static void Run(EvvavoAudioWrapper wrapper, EvvavoAudio client, string line)
        {
            var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            var argument = words.Length > 1 ? words[1] : null;
            if (words[0] == "wait")
            {
                PlayerLoop.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                Console.WriteLine($"client: {client.SetLoopedOption}, volume {client.Volume}, speed {client.Speed}");
                return;
            }
            var variable = typeof(EvvavoAudioWrapper).GetProperty(words[0]);
            var method = typeof(EvvavoAudioWrapper).GetMethod(words[0]);
            if (variable?.GetCustomAttribute<VariableAttribute>() != null)
            {
                if (argument != null && variable.CanWrite)
                {
                    variable.SetValue(wrapper, argument);
                }
                else
                {
                    Console.WriteLine(Convert.ToString(variable.GetValue(wrapper), CultureInfo.InvariantCulture));
                }
            }
            else if (method?.GetCustomAttribute<CheckerAttribute>() != null)
            {
                Console.WriteLine(method.Invoke(wrapper, null));
            }
            else if (method?.GetCustomAttribute<ActionAttribute>() != null)
            {
                var result = method.Invoke(wrapper, method.GetParameters().Length == 0 ? null : new object[] { argument });
                if (result is IEnumerator routine)
                {
                    wrapper.EvvavoObjectDescriptor.StartCoroutine(routine);
                }
            }
            else
            {
                Console.WriteLine($"unknown: {words[0]}");
            }
        }
    }
}
