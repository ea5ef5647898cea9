/* Stand-in for the Unity engine: the frame loop, levels, coroutines, input, time, random numbers,
   saved settings and the application, with only the members that the scripts and the player call. */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /* The loop: the player registers a builder for each level, loads the first and runs frames */
    public static class Engine
    {
        public static Action[] levels;
        public static List<GameObject> objects = new List<GameObject>();
        public static List<Component> components = new List<Component>();
        public static double time;
        public static int next = -1;
        public static bool quit;
        private static List<(MonoBehaviour owner, IEnumerator body, double at)> routines = new List<(MonoBehaviour, IEnumerator, double)>();

        /* Start afresh, with nothing kept from before, on level 0 */
        public static void Open(Action[] builders)
        {
            foreach (GameObject g in objects.ToArray())
                g.Kill();
            levels = builders;
            quit = false;
            next = -1;
            Load(0);
        }

        /* Destroy the level's objects but the kept ones, build the next, wake and start it */
        public static void Load(int level)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.root.kept)
                    g.Kill();
            }
            Application.loadedLevel = level;
            int first = components.Count;
            levels[level]();
            foreach (Component c in components.Skip(first).ToArray())
                Awaken(c);
            Start();
        }

        public static void Frame()
        {
            // Time.deltaTime is a fixed 1/60 here, unlike Unity, where it is each frame's measured
            // length.
            time += Time.deltaTime;
            Start();
            foreach (Component c in Live())
                Send(c, "Update");
            foreach (var r in routines.ToArray())
            {
                if (r.at <= time + 1e-6)
                {
                    routines.Remove(r);
                    if (r.owner)
                        Step(r.owner, r.body);
                }
            }
            Input.last = new HashSet<KeyCode>(Input.held);
            if (next >= 0)
            {
                int level = next;
                next = -1;
                Load(level);
            }
        }

        public static IEnumerable<Component> Live()
        {
            return components.ToArray().Where(c => c && c.gameObject.activeInHierarchy);
        }

        /* Call a component's method of that name if it has one */
        public static bool Send(Component c, string method)
        {
            System.Reflection.MethodInfo m = c.GetType().GetMethod(method, Type.EmptyTypes);
            m?.Invoke(c, null);
            return m != null;
        }

        public static void Awaken(Component c)
        {
            if (c.gameObject.activeInHierarchy)
            {
                Send(c, "Awake");
                Send(c, "Main");
            }
        }

        private static void Start()
        {
            foreach (Component c in Live().Where(c => !c.started))
            {
                c.started = true;
                Send(c, "Start");
            }
        }

        /* Run a coroutine up to its next yield; WaitForSeconds resumes it after that much game time */
        public static void Step(MonoBehaviour owner, IEnumerator body)
        {
            if (body.MoveNext())
                routines.Add((owner, body, time + ((body.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    public enum RuntimePlatform
    {
        Android,
        LinuxPlayer
    }

    /* The stand-in is an Android phone */
    public static class Application
    {
        public static int loadedLevel;
        public static RuntimePlatform platform = RuntimePlatform.Android;

        public static void LoadLevel(int index)
        {
            Engine.next = index;
        }

        public static void Quit()
        {
            // This only prints and sets a flag, where Unity closes the application.
            Console.WriteLine("quit");
            Engine.quit = true;
        }

        public static void OpenURL(string url)
        {
            // This only prints the link, where Unity opens it.
            Console.WriteLine("open " + url);
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static HashSet<KeyCode> last = new HashSet<KeyCode>();

        /* Down in this frame and not in the one before */
        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !last.Contains(key);
        }
    }

    public static class Time
    {
        public static float deltaTime = 1f / 60;
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        /* max excluded */
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    /* Settings kept in PlayerPrefs.txt in the working directory, a line each: key=value */
    public static class PlayerPrefs
    {
        private const string FILE = "PlayerPrefs.txt";
        private static Dictionary<string, string> prefs;

        private static Dictionary<string, string> Prefs
        {
            get
            {
                return prefs ??= File.Exists(FILE)
                    ? File.ReadAllLines(FILE).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                    : new Dictionary<string, string>();
            }
        }

        public static string GetString(string key)
        {
            return Prefs.TryGetValue(key, out string value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            File.WriteAllLines(FILE, Prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key)
        {
            int.TryParse(GetString(key), out int value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            File.Delete(FILE);
        }
    }
}
