// Stand-in for the Unity engine, which is not on these machines: only the members that the game,
// the example and the tests call, plus PlayerLoop.RunFrame and Input.PressKey, which play the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        bool destroyed;

        // False for null or destroyed objects, as `if (obj)` expects
        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = Copy(original);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // Deep copy: the components with their fields, and the children
        static GameObject Copy(GameObject original)
        {
            GameObject copy = new GameObject(original.name);
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
                copy.Attach((Component)c.MemberwiseClone());
            for (int i = 0; i < original.transform.childCount; i++)
                Copy(original.transform.GetChild(i).gameObject).transform.SetParent(copy.transform, false);
            return copy;
        }

        public static void Destroy(Object o)
        {
            // Marks the object dead at once, so a bool test on it turns false immediately; Unity
            // defers destruction to the end of the frame.
            o.destroyed = true;
            if (o is GameObject go)
                go.transform.SetParent(null, false);
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            // A Transform added later, such as a RectTransform, becomes the object's transform
            // with no parent or children, while the old one stays under its parent. Unity instead
            // converts the Transform in place, keeping its place in the hierarchy.
            if (c is Transform t)
                transform = t;
            else
                components.Add(c);
            if (c is MonoBehaviour b)
                PlayerLoop.Add(b);
        }

        public T GetComponent<T>() where T : Component
        {
            // Never finds the Transform, which is kept out of components; Unity's
            // GetComponent<Transform>() returns it.
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            // Only sets the flag: inactive objects still get Update here, unlike Unity.
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.Resume(this, routine);
        }
    }

    public class Transform : Component
    {
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
        List<Transform> children = new List<Transform>();

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // The direct child of that name, or null
        public Transform FindChild(string name)
        {
            return children.Find(c => c.gameObject.name == name);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }
    }

    public class RectTransform : Transform { }

    public record struct Vector3(float x, float y, float z);

    public record struct Color(float r, float g, float b, float a = 1);

    public class Sprite : Object { }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Mathf
    {
        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }
    }

    public static class Resources
    {
        // Loads Resources/<path>.png from the program's folder; null when there is no such file
        public static T Load<T>(string path) where T : Object, new()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            return File.Exists(file) ? new T { name = Path.GetFileName(path) } : null;
        }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public enum KeyCode { W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input
    {
        static HashSet<KeyCode> pressed = new();
        static HashSet<KeyCode> down = new();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        // Stand-in only: the key is down during the next frame
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new();
        }
    }

    // Stand-in only: Unity's player loop, run one frame at a time by the host
    public static class PlayerLoop
    {
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<(MonoBehaviour owner, IEnumerator routine, float wakeAt)> waiting = new();
        static float time;

        internal static void Add(MonoBehaviour b)
        {
            b.awake = b.started = false;
            behaviours.Add(b);
        }

        // Runs the routine to its next yield and keeps it until its wait runs out
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                waiting.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        public static void RunFrame(float seconds)
        {
            Input.NextFrame();
            List<MonoBehaviour> live = behaviours.FindAll(b => b.gameObject);
            // Awake is called on the next frame, not during AddComponent as Unity does for an
            // active object.
            foreach (MonoBehaviour b in live.FindAll(b => !b.awake))
            {
                b.awake = true;
                Call(b, "Awake");
            }
            foreach (MonoBehaviour b in live.FindAll(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in live)
                Call(b, "Update");

            time += seconds;
            var due = waiting.FindAll(w => w.wakeAt <= time && w.owner.gameObject);
            waiting.RemoveAll(w => w.wakeAt <= time);
            foreach (var w in due)
                Resume(w.owner, w.routine);
        }

        static void Call(MonoBehaviour b, string method)
        {
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager { }
}
