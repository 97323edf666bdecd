// Stand-in for the Unity engine (UnityEngine): a plain stand-in, not the engine. These are the scene's
// objects and components; StandInEngine runs their scripts on the frames that the host runs. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Object compares equal to null once destroyed. This class overrides no equality, so a
    /// reference to a destroyed object stays non-null here.
    /// </summary>
    public class Object
    {
        internal string objName;

        public string name
        {
            get { return this is Component c ? c.gameObject.objName : objName; }
        }

        // Copies the object (children and components, with their field values) into the scene.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = StandInEngine.Clone(src, map, null);
            // Only the position is applied here; the rotation argument is ignored, whereas Unity
            // applies it to the copy.
            copy.transform.position = position;
            StandInEngine.Wake(copy);
            return (T)map[original];
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            StandInEngine.destroyQueue.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return StandInEngine.Live().Where(c => c.gameObject.activeInHierarchy).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, prefab, destroyed;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            objName = name;
            transform = new Transform();
            Attach(transform);
            StandInEngine.roots.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool InScene
        {
            get
            {
                Transform t = transform;
                while (t.parent != null) t = t.parent;
                return !t.gameObject.prefab && !t.gameObject.destroyed;
            }
        }

        // Finds an object active in the hierarchy of the scene.
        public static GameObject Find(string name)
        {
            foreach (GameObject r in StandInEngine.roots.ToList())
            {
                GameObject found = r.FindActive(name);
                if (found != null) return found;
            }
            return null;
        }

        GameObject FindActive(string n)
        {
            if (!active || prefab) return null;
            if (objName == n) return this;
            foreach (Transform c in transform.children)
            {
                GameObject found = c.gameObject.FindActive(n);
                if (found != null) return found;
            }
            return null;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            StandInEngine.all.Add(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (!StandInEngine.building && InScene && activeInHierarchy) StandInEngine.Wake(c);
            return c;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (StandInEngine.building || !InScene) return;
            if (!was && activeInHierarchy) StandInEngine.Wake(this);
            else if (was && !activeInHierarchy) StandInEngine.Sleep(this);
        }

        public void SendMessage(string methodName)
        {
            Send(methodName, new object[0]);
        }

        public void SendMessage(string methodName, object value)
        {
            Send(methodName, new[] { value });
        }

        // Reaches the enabled behaviours of an active object only.
        void Send(string methodName, object[] args)
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.enabled) continue;
                var m = StandInEngine.Method(b.GetType(), methodName, args.Length) ?? StandInEngine.Method(b.GetType(), methodName, 0);
                // A message that no enabled behaviour handles is dropped silently. Unity's default
                // SendMessageOptions.RequireReceiver logs an error instead.
                if (m != null) StandInEngine.Invoke(m, b, m.GetParameters().Length == 0 ? null : args);
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken, started, destroyed;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal long minFrame;
        internal double resumeAt;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        // Finds the parameterless method of that name, of any visibility, on this type or its bases.
        public Coroutine StartCoroutine(string methodName)
        {
            var m = StandInEngine.Method(GetType(), methodName, 0);
            return StandInEngine.StartRoutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StandInEngine.StartRoutine(this, routine, null);
        }

        // Stops only the coroutines started by that name on this behaviour.
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in StandInEngine.routines)
            {
                if (co.owner == this && co.name == methodName) co.done = true;
            }
        }
    }

    public class Transform : Component
    {
        internal Transform parentTf;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTf; } }

        public Vector3 position
        {
            // Only the parent's position is added here; the parent's rotation and scale are
            // ignored, whereas Unity applies both.
            get { return parentTf == null ? localPosition : parentTf.position + localPosition; }
            set { localPosition = parentTf == null ? value : value - parentTf.position; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string n)
        {
            // Only direct children are matched, by exact name; Unity's Transform.Find also accepts
            // a slash-separated path.
            return children.FirstOrDefault(c => c.gameObject.objName == n);
        }

        public void SetParent(Transform p)
        {
            if (parentTf != null) parentTf.children.Remove(this);
            else StandInEngine.roots.Remove(gameObject);
            parentTf = p;
            if (p != null) p.children.Add(this);
            else StandInEngine.roots.Add(gameObject);
        }
    }

    public class Camera : Behaviour
    {
        // The active camera whose object is tagged MainCamera.
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
        }
    }

    public class BoxCollider : Component
    {
        public bool enabled = true;
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
