// Stand-in for the Unity engine (UnityEngine): only the members that this project calls. It has
// no scene, renderer or sound: PlayerLoop.Run is the host's part and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();
        public string name;

        public GameObject(string name)
        {
            this.name = name;
            All.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Components.Add(component);
            component.Send("Awake");
            return component;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        // The stand-in has no hierarchy: the object itself is all there is to search.
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponent<T>();
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);

        // Calls the message's method where this component's class declares one, as the engine does.
        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine(routine);
    }

    /// <summary>
    /// A running routine: its first step runs at once, then a step each frame. A yielded
    /// IEnumerator runs nested; a yielded Coroutine is waited for until it ends.
    /// </summary>
    public sealed class Coroutine
    {
        internal static readonly List<Coroutine> Running = new List<Coroutine>();
        private readonly Stack<IEnumerator> _routines = new Stack<IEnumerator>();
        private Coroutine _awaited;

        internal bool Done => _routines.Count == 0;

        internal Coroutine(IEnumerator routine)
        {
            _routines.Push(routine);
            Step();
            if (!Done)
            {
                Running.Add(this);
            }
        }

        internal void Step()
        {
            while (!Done)
            {
                if (_awaited != null && !_awaited.Done)
                {
                    return;
                }
                _awaited = null;
                var routine = _routines.Peek();
                if (!routine.MoveNext())
                {
                    _routines.Pop();
                }
                else if (routine.Current is IEnumerator nested)
                {
                    _routines.Push(nested);
                }
                else if (routine.Current is Coroutine coroutine)
                {
                    _awaited = coroutine;
                }
                else
                {
                    return;
                }
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds in this stub, so every frame is alike; Unity's deltaTime is the
        /// measured time of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    /// <summary>Stand-in only: runs the engine's frames for the host.</summary>
    public static class PlayerLoop
    {
        public static void Run(float seconds)
        {
            for (var frame = 0; frame < Math.Round(seconds / Time.deltaTime); frame++)
            {
                var components = GameObject.All.SelectMany(gameObject => gameObject.Components).ToList();
                components.ForEach(component => component.Send("FixedUpdate"));
                components.ForEach(component => component.Send("Update"));
                Coroutine.Running.ToList().ForEach(coroutine => coroutine.Step());
                Coroutine.Running.RemoveAll(coroutine => coroutine.Done);
            }
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error in this stub; Unity sends the message to its own log and
        /// Console window instead.
        /// </summary>
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Mathf
    {
        public static float Abs(float value) => Math.Abs(value);
    }

    public class AudioClip
    {
        private int _lengthSamples;
        private int _frequency;

        public float length => (float)_lengthSamples / _frequency;

        /// <summary>
        /// Name and channel count are ignored here; Unity's clip keeps them as its name and
        /// channels.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { _lengthSamples = lengthSamples, _frequency = frequency };
    }

    /// <summary>Plays no sound: while it plays, time advances by each frame's time times pitch.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public float time;
        private bool _paused;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            _paused = false;
        }

        public void Pause()
        {
            _paused |= isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            if (_paused)
            {
                Play();
            }
        }

        public void Stop()
        {
            isPlaying = _paused = false;
            time = 0f;
        }

        private void Update()
        {
            if (!isPlaying)
            {
                return;
            }
            time += Time.deltaTime * pitch;
            if (time < clip.length)
            {
                return;
            }
            if (loop)
            {
                time %= clip.length;
            }
            else
            {
                Stop();
            }
        }
    }
}
