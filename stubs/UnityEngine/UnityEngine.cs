// A stand-in for the Unity engine, the host that loads this project's scripts. It holds only the
// types and members those scripts use, beside the few a host needs to drive and read them. It draws
// nothing and plays no sound.
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class GameObject : Object
    {
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; } = new GameObject();

        // Calls the method of that name on this component, private ones too, as Unity sends Start and Update.
        public void SendMessage(string methodName) => Call(methodName);

        internal object Call(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                .Invoke(this, null);
    }

    public class Transform : Component { }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }

        // There is no audio device here: the clip set is the clip played.
        public void Play() { }
    }

    public class MonoBehaviour : Component
    {
        // Runs the routine through to its end at once, waiting out each WaitForSeconds it yields.
        public void StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)Call(methodName);
            while (routine.MoveNext())
            {
                if (routine.Current is WaitForSeconds wait)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait.seconds));
                }
            }
        }

        public static void print(object message) => Console.WriteLine(message);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Random
    {
        // max is exclusive.
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();

        // Seconds of real time since start.
        public static float time => (float)clock.Elapsed.TotalSeconds;
    }

    public static class Mathf
    {
        public static float Round(float f) => MathF.Round(f);
    }

    public static class Input
    {
        // Set by the host: the name of the key held this frame, or null.
        public static string heldKey { get; set; }

        public static bool GetKey(string name) => name == heldKey;
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; }
    }

    public class Text : Component
    {
        public string text { get; set; }
    }

    public class Button : Component { }
}
