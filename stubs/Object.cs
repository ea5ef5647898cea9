/* Stand-in for the Unity engine: objects, components and behaviours, with only the members that
   the game's scripts and the player call. */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's objects, components, Transform, MonoBehaviour, WaitForSeconds and
    /// AudioSource with plain fields, registering every new object and component in Engine's lists
    /// so the loop and Find reach them. Instantiate copies a hierarchy member-wise, repoints fields
    /// through the clone map and wakes the copies.
    /// </summary>
    public class Object
    {
        public string name;
        public bool destroyed;

        /* A destroyed object counts as missing, as in Unity */
        public static implicit operator bool(Object o)
        {
            return o != null && !o.destroyed;
        }

        /* Clone the object's whole hierarchy and point the references inside it at the clones */
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = Clone(original as GameObject ?? ((Component)original).gameObject, null, map);
            foreach (Component c in map.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is object value && map.TryGetValue(value, out object clone))
                            f.SetValue(c, clone);
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in map.Values.OfType<Component>().ToArray())
                Engine.Awaken(c);
            return (Object)map[original];
        }

        private static GameObject Clone(GameObject original, GameObject parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name, parent) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.position = original.transform.position;
            foreach (Component c in original.components.Skip(1))
            {
                Component clone = (Component)c.MemberwiseClone();
                copy.components.Add(clone);
                Engine.components.Add(clone);
                map[c] = clone;
            }
            foreach (GameObject child in original.children)
                Clone(child, copy, map);
            return copy;
        }

        /// <summary>
        /// Destroy works at once here and takes only a GameObject, so passing a component throws
        /// InvalidCastException, whereas Unity destroys at the end of the frame and can destroy a
        /// single component.
        /// </summary>
        public static void Destroy(Object target)
        {
            ((GameObject)target).Kill();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public bool kept;
        public GameObject parent;
        public List<GameObject> children = new List<GameObject>();
        public List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            parent?.children.Add(this);
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public GameObject root
        {
            get { return parent == null ? this : parent.root; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (parent == null || parent.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes here; Unity also calls OnEnable or OnDisable on the components.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /* A component's public array fields start empty, as Unity's serializer leaves them */
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.FieldType.IsArray && f.GetValue(c) == null)
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            }
            components.Add(c);
            Engine.components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(c => c is T);
        }

        public void Kill()
        {
            destroyed = true;
            Engine.objects.Remove(this);
            foreach (Component c in components)
            {
                c.destroyed = true;
                Engine.components.Remove(c);
            }
            foreach (GameObject child in children)
                child.Kill();
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.Find(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public bool started;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(this, routine);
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

    /* A sound: playing it, and changing the volume of one that plays, is written as a line */
    public class AudioSource : Component
    {
        private float level = 1;
        public bool isPlaying;

        public float volume
        {
            get { return level; }
            set
            {
                level = value;
                if (isPlaying)
                    Console.WriteLine("volume " + gameObject.name + " " + value);
            }
        }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("sound " + gameObject.name + ", volume " + level);
        }
    }
}
