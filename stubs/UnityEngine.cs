// Stand-in for the Unity engine (UnityEngine): objects, components, the transform tree and the
// engine's frame work. Unity itself cannot run here; this plain replacement lets the game's scripts
// run frame by frame under a host program. No rendering and no sound.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        // Clones a GameObject with its children and components, as a new root of the scene. The
        // clone's scripts start on the next frame.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = ((GameObject)original).Clone(null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Only GameObjects can be destroyed here, while Unity's Destroy also takes components.
            // A destroyed object here doesn't compare equal to null afterwards.
            Engine.s_Destroyed.Add((GameObject)obj);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        internal virtual Component CloneTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool m_Started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // A script is cloned as Unity does: a new instance whose public fields are copied.
        internal override Component CloneTo(GameObject owner)
        {
            // Only public fields are copied, whereas Unity also copies private fields marked
            // SerializeField.
            MonoBehaviour copy = (MonoBehaviour)Activator.CreateInstance(GetType());
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                field.SetValue(copy, field.GetValue(this));
            }
            copy.gameObject = owner;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        bool m_Active = true;

        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)AddComponent(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
            Engine.s_Scene.Add(this);
        }

        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy { get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public void SetActive(bool value)
        {
            // Only sets the flag; Unity also calls OnEnable or OnDisable on the object's scripts.
            m_Active = value;
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            m_Components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        // This object's components first, then its children's, depth first.
        public T[] GetComponentsInChildren<T>()
        {
            // Inactive objects are included, unlike Unity's GetComponentsInChildren and
            // GetComponentInChildren, which skip them by default.
            List<T> found = new List<T>();
            foreach (GameObject gameObject in Tree())
            {
                foreach (Component component in gameObject.m_Components)
                {
                    if (component is T item)
                    {
                        found.Add(item);
                    }
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.m_Children.ToArray())
            {
                foreach (GameObject gameObject in child.gameObject.Tree())
                {
                    yield return gameObject;
                }
            }
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject clone = new GameObject(name);
            clone.m_Active = m_Active;
            clone.m_Components.Clear();
            foreach (Component component in m_Components)
            {
                Component copy = component.CloneTo(clone);
                clone.m_Components.Add(copy);
                if (component == transform)
                {
                    clone.transform = (Transform)copy;
                }
            }
            clone.transform.m_Parent = null;
            clone.transform.m_Children = new List<Transform>();
            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
            }
            foreach (Transform child in transform.m_Children)
            {
                child.gameObject.Clone(clone.transform);
            }
            return clone;
        }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        Quaternion m_LocalRotation = Quaternion.identity;

        // Kept a unit quaternion, as Unity keeps it, so that turns don't drift off unit length.
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value.normalized; } }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Transform parent { get { return m_Parent; } }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, localPosition); }
            set { localPosition = m_Parent == null ? value : Vector3.Unscale(Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position), m_Parent.lossyScale); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        /// <summary>
        /// Read-only in this stub, while Unity's localEulerAngles can also be set.
        /// </summary>
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }

        // Turns in local space: the given Euler angles are applied after the current rotation.
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));
        }

        /// <summary>
        /// Keeps world position and rotation but not world scale. Unity, with worldPositionStays,
        /// also adjusts the local scale so the lossy scale stays the same.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 vPosition = position;
            Quaternion qRotation = rotation;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = newParent;
            if (newParent != null)
            {
                newParent.m_Children.Add(this);
            }
            if (worldPositionStays)
            {
                position = vPosition;
                rotation = qRotation;
            }
        }

        internal override Component CloneTo(GameObject owner)
        {
            Transform copy = (Transform)base.CloneTo(owner);
            copy.m_Children = new List<Transform>();
            return copy;
        }
    }

    // A UI element's transform: a rectangle of sizeDelta centred on its position.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
    }

    /// <summary>
    /// The host's side of the engine: the objects of the loaded scene, the build list of scenes,
    /// and the frame loop that calls each script's Start once and then Update every frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> s_Scene = new List<GameObject>();
        internal static readonly List<GameObject> s_Destroyed = new List<GameObject>();
        internal static string s_PendingLevel;

        // The scene names in build order, and the host's builder for a scene by name.
        public static string[] s_Levels = new string[0];
        public static Action<string> s_BuildScene;
        public static string s_LoadedLevel;
        public static bool s_Quit;

        public static IEnumerable<GameObject> Objects { get { return s_Scene; } }

        public static void LoadLevel(string sceneName)
        {
            s_Scene.Clear();
            s_Destroyed.Clear();
            s_PendingLevel = null;
            s_LoadedLevel = sceneName;
            s_BuildScene(sceneName);
        }

        // Takes an object and its children out of the scene, as a template that never updates.
        public static void Prefab(GameObject gameObject)
        {
            foreach (GameObject item in gameObject.Tree())
            {
                s_Scene.Remove(item);
            }
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject gameObject in s_Scene.ToArray())
            {
                foreach (Component component in gameObject.m_Components)
                {
                    if (component is MonoBehaviour script && gameObject.activeInHierarchy)
                    {
                        scripts.Add(script);
                    }
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (!script.m_Started)
                {
                    script.m_Started = true;
                    // Only Start and Update are ever called, unlike Unity, which also calls Awake,
                    // OnEnable, LateUpdate and others.
                    Call(script, "Start");
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (script.gameObject.activeInHierarchy)
                {
                    Call(script, "Update");
                }
            }
            foreach (GameObject gameObject in s_Destroyed)
            {
                Prefab(gameObject);
                gameObject.transform.SetParent(null, false);
            }
            s_Destroyed.Clear();
            if (s_PendingLevel != null)
            {
                LoadLevel(s_PendingLevel);
            }
        }

        // Start and Update are found by name, public or not, as Unity does.
        static void Call(MonoBehaviour script, string method)
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (info != null)
            {
                ((Action)Delegate.CreateDelegate(typeof(Action), script, info))();
            }
        }
    }
}
