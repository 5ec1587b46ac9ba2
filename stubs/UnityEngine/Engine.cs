// Stand-in for the Unity engine's player loop (not Unity itself): the build list of scenes, the
// frames, coroutines and invokes, and the few members the host (example/) uses to drive them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double at;
        }

        // The objects of the loaded scene, in the order they were made.
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static bool quit;

        internal static readonly List<string> names = new List<string>();
        static readonly List<Action> builders = new List<Action>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static int pending = -1;
        static double clock;
        internal static KeyCode pressed, released;

        public static void AddScene(string name, Action build)
        {
            names.Add(name);
            builders.Add(build);
        }

        // Holds the key down for the next frame; it reads as released in the frame after.
        public static void Press(KeyCode key) => pressed = key;

        // The host's input (a click, a trigger) comes after the scripts' Start and before Update.
        public static void Frame(float seconds, Action input = null)
        {
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            foreach (MonoBehaviour script in Live().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            input?.Invoke();
            Send("Update");
            foreach (Routine routine in routines.ToArray())
                if (routine.owner.gameObject.activeInHierarchy && clock >= routine.at)
                    Step(routine);
            Send("LateUpdate");
            released = pressed;
            pressed = KeyCode.None;
            if (pending >= 0)
                Load();
        }

        // The scripts on objects active in the hierarchy.
        public static MonoBehaviour[] Scripts() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray();

        static IEnumerable<MonoBehaviour> Live() => Scripts().Where(s => s.enabled);

        static void Send(string message)
        {
            foreach (MonoBehaviour script in Live().Where(s => s.started))
                Call(script, message);
        }

        // Every object of the old scene goes with its coroutines; statics stay.
        static void Load()
        {
            Application.loadedLevel = pending;
            pending = -1;
            objects.Clear();
            routines.Clear();
            builders[Application.loadedLevel]();
            foreach (MonoBehaviour script in Scripts())
                Call(script, "Awake");
        }

        // Calls a script's method by name, private ones too; an exception prints an error line
        // and the frame goes on. False when the script has no such method.
        public static bool Call(Component target, string method, params object[] args)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null)
                return false;
            try
            {
                info.Invoke(target, args);
            }
            catch (Exception e)
            {
                Error(e is TargetInvocationException ? e.InnerException : e);
            }
            return true;
        }

        static void Error(Exception e) => Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);

        internal static void Start(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            bool more;
            try
            {
                more = routine.steps.MoveNext();
            }
            catch (Exception e)
            {
                Error(e);
                more = false;
            }
            if (!more)
                routines.Remove(routine);
            else
                routine.at = clock + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        // Invoke and InvokeRepeating: a negative rate calls once.
        internal static IEnumerator Repeat(MonoBehaviour owner, string method, float delay, float rate)
        {
            yield return new WaitForSeconds(delay);
            while (true)
            {
                Call(owner, method);
                if (rate < 0)
                    yield break;
                yield return new WaitForSeconds(rate);
            }
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum KeyCode { None, Escape, S }

    public enum RuntimePlatform { WindowsEditor, Android }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.pressed == key;
        public static bool GetKeyDown(KeyCode key) => Engine.pressed == key;
        public static bool GetKeyUp(KeyCode key) => Engine.released == key;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static RuntimePlatform platform;
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName => Engine.names[loadedLevel];

        // The load completes at the end of the frame.
        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Engine.names.Count)
                Console.WriteLine("error: scene " + index + " is not in the build list");
            else
                Engine.pending = index;
        }

        public static void LoadLevel(string name)
        {
            int index = Engine.names.FindIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
                Console.WriteLine("error: scene '" + name + "' is not in the build list");
            else
                Engine.pending = index;
        }

        public static void OpenURL(string url) => Console.WriteLine("open url: " + url);

        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.quit = true;
        }
    }

    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        // A blank placeholder asset named after the path.
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => Console.WriteLine("movie: " + path);
    }

    public enum FullScreenMovieControlMode { CancelOnInput }

    public struct Color
    {
        public static Color black => new Color();
    }
}
