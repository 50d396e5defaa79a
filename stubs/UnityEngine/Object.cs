// Plain stand-in for the Unity engine (no engine here): the object model - Object, GameObject,
// Component, Behaviour, MonoBehaviour. Destroyed objects compare equal to null, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Object model for scene objects. Each GameObject holds a list of components with its
    /// Transform first and registers itself and its behaviours with EngineHost unless it is built
    /// as an asset. Waking, coroutines, message delivery and deferred destruction are left to
    /// EngineHost. Instantiate clones a whole hierarchy, then rewrites the copied fields through a
    /// map from originals to copies.
    /// </summary>
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { if (obj) EngineHost.destroyQueue.Add(obj); }
        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = GameObjectOf(target);
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        // The object itself or the one a component is on; null for anything else.
        private static GameObject GameObjectOf(Object o) { return o as GameObject ?? (o as Component)?.gameObject; }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in FindObjectsOfType(type)) return o;
            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (!go.active) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.GetComponents(type));
            }
            return found.ToArray();
        }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject or a component can be copied here: for any other Object, source is
            // null and the CloneTree call throws, whereas Unity also clones non-GameObject objects
            // such as assets.
            GameObject source = GameObjectOf(original);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component) ((Component)pair.Value).CopyFrom((Component)pair.Key, map);
            EngineHost.AwakeTree(copy);
            return map[original];
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            Transform t = GameObjectOf(copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keepOnLoad;
        private bool isActive = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            isAsset = EngineHost.buildingAsset;
            AddComponent(typeof(Transform));
            if (!isAsset) EngineHost.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
        public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
        public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
        public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
        public ParticleEmitter particleEmitter { get { return (ParticleEmitter)GetComponent(typeof(ParticleEmitter)); } }

        public bool active
        {
            get { return isActive; }
            set
            {
                if (isActive == value) return;
                isActive = value;
                if (value) EngineHost.AwakeObject(this);
                else
                {
                    EngineHost.StopCoroutines(this);
                    Physics.Forget(this);
                }
            }
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in transform.SelfAndDescendants()) t.gameObject.active = state;
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public Component AddComponent(Type type)
        {
            // Nothing stops a second Transform or another duplicate component from being added,
            // which Unity refuses.
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            if (c is MonoBehaviour && !isAsset) EngineHost.behaviours.Add((MonoBehaviour)c);
            if (!isAsset && !EngineHost.buildingScene && isActive) EngineHost.AwakeComponent(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component[] GetComponents(Type type)
        {
            return components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
        }

        public Component GetComponentInChildren(Type type)
        {
            Component[] all = GetComponentsInChildren(type);
            return all.Length > 0 ? all[0] : null;
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            List<Component> found = new List<Component>();
            foreach (Transform t in transform.SelfAndDescendants())
                if (t.gameObject.active) found.AddRange(t.gameObject.GetComponents(type));
            Component[] typed = (Component[])System.Array.CreateInstance(type, found.Count);
            found.CopyTo(typed);
            return typed;
        }
        public T[] GetComponentsInChildren<T>() where T : Component { return (T[])GetComponentsInChildren(typeof(T)); }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            if (!active) return;
            if (!EngineHost.SendToObject(this, methodName, value))
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                bool rooted = name.StartsWith("/");
                string[] parts = name.TrimStart('/').Split('/');
                foreach (GameObject go in EngineHost.SceneObjects())
                {
                    if (go.name != parts[0] || (rooted && go.transform.parent != null)) continue;
                    Transform found = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (found != null && found.gameObject.active) return found.gameObject;
                }
                return null;
            }
            foreach (GameObject go in EngineHost.SceneObjects()) if (go.active && go.name == name) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Any tag string is accepted and an unknown one simply finds nothing, whereas Unity
            // throws for a tag that is not defined in the project.
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in EngineHost.SceneObjects()) if (go.active && go.tag == tag) found.Add(go);
            return found.ToArray();
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            bool wasAsset = EngineHost.buildingAsset;
            EngineHost.buildingAsset = false;
            GameObject copy = new GameObject(name);
            EngineHost.buildingAsset = wasAsset;
            copy.tag = tag;
            copy.layer = layer;
            copy.isActive = isActive;
            map[this] = copy;
            map[transform] = copy.transform;
            bool building = EngineHost.buildingScene;
            EngineHost.buildingScene = true;
            for (int i = 1; i < components.Count; i++) map[components[i]] = copy.AddComponent(components[i].GetType());
            EngineHost.buildingScene = building;
            copy.transform.parentTransform = parent;
            if (parent != null) parent.children.Add(copy.transform);
            foreach (Transform child in transform.children) child.gameObject.CloneTree(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public Transform transform { get { return owner.transform; } }
        public Rigidbody rigidbody { get { return owner.rigidbody; } }
        public Collider collider { get { return (Collider)owner.GetComponent(typeof(Collider)); } }
        public Animation animation { get { return owner.animation; } }
        public Renderer renderer { get { return owner.renderer; } }
        public Camera camera { get { return (Camera)owner.GetComponent(typeof(Camera)); } }
        public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }
        public GUIText guiText { get { return (GUIText)owner.GetComponent(typeof(GUIText)); } }
        public bool active { get { return owner.active; } set { owner.active = value; } }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
        public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }
        public bool CompareTag(string tag) { return owner.CompareTag(tag); }
        public void SendMessage(string methodName) { owner.SendMessage(methodName); }

        // Instantiate: copies every field below Component (but MonoBehaviour's own: the copy starts its
        // own life), pointing references into the copied hierarchy at the copies.
        internal virtual void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            // Private and NonSerialized fields are copied too, whereas Unity's Instantiate carries
            // over only serialized fields.
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(this, CopyValue(f.GetValue(source), map));
            }
        }

        internal static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (o != null) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            System.Array array = value as System.Array;
            if (array != null && array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
            {
                System.Array copy = (System.Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            return array != null ? array.Clone() : value;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
        public static void print(object message) { Debug.Log(message); }
    }
}
