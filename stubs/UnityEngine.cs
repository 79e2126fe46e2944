// Stand-in for the Unity engine, which can't run here: only the members that src/ calls, and a small
// player loop (PlayerLoop) for Awake, Start, Update, coroutines, keys, the clock and unloads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored here, whereas Unity adds a missing required component when
        /// this one is added.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public class GameObject
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject()
        {
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                // Unity runs Awake inside AddComponent on an active object; this stub defers Awake
                // and Start to the next PlayerLoop.Frame.
                PlayerLoop.added.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            if (coroutine.Step())
            {
                PlayerLoop.coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            PlayerLoop.coroutines.Remove(coroutine);
        }
    }

    public sealed class Coroutine(IEnumerator routine)
    {
        internal double resumeAt;

        // Runs the routine to its next yield; false once it has ended.
        internal bool Step()
        {
            if (!routine.MoveNext())
            {
                return false;
            }
            // Unity counts WaitForSeconds in scaled game time; this stub counts it on dspTime.
            resumeAt = AudioSettings.dspTime + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
            return true;
        }
    }

    public class WaitForSeconds(float seconds)
    {
        internal readonly float seconds = seconds;
    }

    public static class PlayerLoop
    {
        internal static readonly List<MonoBehaviour> added = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Plays one frame of the given length with the keys that go down in it.
        public static void Frame(double seconds, params KeyCode[] keys)
        {
            AudioSettings.dspTime += seconds;
            Input.keysDown = keys;
            MonoBehaviour[] woken = added.ToArray();
            added.Clear();
            Array.ForEach(woken, behaviour => Call(behaviour, "Awake"));
            Array.ForEach(woken, behaviour => Call(behaviour, "Start"));
            behaviours.AddRange(woken);
            behaviours.ForEach(behaviour => Call(behaviour, "Update"));
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && AudioSettings.dspTime >= coroutine.resumeAt && !coroutine.Step())
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        // Unloads the scene (OnDestroy), so that the next one starts fresh at time zero.
        public static void Reset()
        {
            behaviours.ForEach(behaviour => Call(behaviour, "OnDestroy"));
            added.Clear();
            behaviours.Clear();
            coroutines.Clear();
            AudioSettings.dspTime = 0;
        }

        // Sets a field, private ones too, as a scene load sets what the inspector holds.
        public static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, AnyInstance).SetValue(target, value);
        }

        private static void Call(MonoBehaviour behaviour, string name)
        {
            behaviour.GetType().GetMethod(name, AnyInstance, Type.EmptyTypes)?.Invoke(behaviour, null);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
    }

    public class Transform : Component
    {
        public Vector3 position;

        /// <summary>
        /// Unity's Translate moves along the object's local axes by default; this stub adds to the
        /// position directly.
        /// </summary>
        public void Translate(float x, float y, float z)
        {
            position.x += x;
            position.y += y;
            position.z += z;
        }
    }

    public class Animator : Component
    {
        public string state { get; private set; }

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class AudioClip
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public static class AudioSettings
    {
        /// <summary>
        /// Read-only in Unity and driven by the audio system; here only PlayerLoop.Frame and Reset
        /// move it.
        /// </summary>
        public static double dspTime { get; internal set; }
    }

    public enum KeyCode
    {
        Space,
        RightArrow
    }

    public static class Input
    {
        internal static KeyCode[] keysDown = new KeyCode[0];

        public static bool anyKeyDown { get { return keysDown.Length > 0; } }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Unity's Debug.Log writes to the Unity console and log; this stub writes a line to
            // standard output.
            Console.WriteLine(message);
        }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max)
        {
            return Math.Clamp(value, min, max);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public static class Random
    {
        // A random opaque colour.
        public static Color ColorHSV()
        {
            System.Random random = System.Random.Shared;
            return new Color { r = random.NextSingle(), g = random.NextSingle(), b = random.NextSingle(), a = 1 };
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color;
        public int fontSize = 14;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
