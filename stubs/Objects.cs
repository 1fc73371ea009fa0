// A plain stand-in for Unity, not Unity itself: the objects, components and transforms of a scene, as the scripts use them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // Anything in a scene: it has a name and reads false once destroyed
    public partial class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        // A copy of the object with its components and children, active and at that position
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy(null);
            // The copy is always made active, unlike Unity, where an instantiated clone keeps the
            // original's active state.
            copy.SetActive(true);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // Takes the object and its children out of the scene
        public static void Destroy(GameObject obj)
        {
            if (!obj)
            {
                return;
            }
            foreach (Transform child in obj.transform.children.ToArray())
            {
                Destroy(child.gameObject);
            }
            obj.transform.parent = null;
            // The object is marked destroyed and leaves the scene list at once, unlike Unity,
            // which defers destruction until the end of the current frame.
            obj.destroyed = true;
            foreach (Component component in obj.components)
            {
                component.destroyed = true;
            }
            Scene.objects.Remove(obj);
        }

        // Keeps the object when another scene loads
        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        bool active = true;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        // A new object joins the current scene
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Scene.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        // Active only when it and all its parents are
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes, unlike Unity, which also sends OnEnable or OnDisable to the
            // object's scripts.
            active = value;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable is sent here, unlike Unity, which calls them as the component
            // is added to an active object.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // The static finders see active objects only
        public static GameObject Find(string name)
        {
            return Scene.Active<Transform>().Find(t => t.gameObject.name == name)?.gameObject;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Scene.Active<Transform>().FindAll(t => t.gameObject.tag == tag).ConvertAll(t => t.gameObject).ToArray();
        }

        // Copies the object, each component with its own state, and its children at their offsets
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.layer = layer;
            copy.active = active;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components)
            {
                if (component != transform)
                {
                    Component part = component.Copy();
                    part.gameObject = copy;
                    copy.components.Add(part);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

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

        internal virtual Component Copy()
        {
            // Fields are copied shallowly, so a reference to the original's own objects still
            // points at them, unlike Unity, which remaps such references to the clone.
            return (Component)MemberwiseClone();
        }
    }

    // Position is kept relative to the parent, so children follow it; rotation and scale are the object's own
    public class Transform : Component
    {
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Vector3 localPosition;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position
        {
            get
            {
                // World position adds only the parent's position, ignoring its rotation and scale,
                // unlike Unity.
                Vector3 origin = parentTransform == null ? Vector3.zero : parentTransform.position;
                return new Vector3(origin.x + localPosition.x, origin.y + localPosition.y, origin.z + localPosition.z);
            }
            set
            {
                Vector3 origin = parentTransform == null ? Vector3.zero : parentTransform.position;
                localPosition = new Vector3(value.x - origin.x, value.y - origin.y, value.z - origin.z);
            }
        }

        // A new parent keeps the world position
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
                position = world;
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Scene.StartRoutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Scene.StopRoutines(this);
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            return copy;
        }
    }
}
