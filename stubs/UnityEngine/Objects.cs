// A stand-in for the Unity engine: its objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Copies a GameObject, or the GameObject of a component and gives back the copy's own of the same kind; the copy's name ends in "(Clone)".</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : original as GameObject;
            GameObject copy = source.Copy();
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Awake(copy);
            return component != null ? (T)(Object)copy.components[source.components.IndexOf(component)] : (T)(Object)copy;
        }

        /// <summary>Takes effect at the end of the frame, with the object's children.</summary>
        public static void Destroy(GameObject gameObject) => Engine.destroyed.Add(gameObject);

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public enum PrimitiveType { Cube }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        /// <summary>
        /// Any string is taken as a tag here. Unity throws when a tag is set that isn't defined in
        /// the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());

        /// <summary>
        /// Only the flag changes here. Unity also sends OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// This search includes inactive children, unlike Unity's GetComponentInChildren without
        /// arguments, which skips inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        /// <summary>As Unity's serializer does, a List field is never left null.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake is sent here. Unity calls Awake at once when a component is added to an
            // active object, while this stub leaves it to scene loading and Instantiate.
            T component = new T { gameObject = this };
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>) && field.GetValue(component) == null)
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
            components.Add(component);
            return component;
        }

        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            copy.components.AddRange(components.Skip(1).Select(c => c.Clone(copy)));
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy().transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();

        internal Component Clone(GameObject to)
        {
            // MemberwiseClone is shallow, so lists and references to objects in the original's
            // hierarchy stay shared. Unity's Instantiate copies serialized lists and points such
            // references at the copies.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = to;
            copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Runs to the first yield at once, then resumes each frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.routines.Add((this, routine));
            }
        }
    }

    /// <summary>Keeps its world position; children follow their parent's moves.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 _position;
        private Transform _parent;

        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            get => _position;
            set
            {
                Vector3 move = value - _position;
                _position = value;
                foreach (Transform child in children)
                {
                    child.position += move;
                }
            }
        }

        public Transform parent { get => _parent; set => SetParent(value); }

        public void SetParent(Transform parent)
        {
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
        }

        /// <summary>Moves in its own space.</summary>
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

        /// <summary>Turns in its own space, by degrees.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        /// <summary>Turns its forward (z) axis to the target, keeping up above.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            // CreateWorld turns the given forward onto -z, so it is handed the way back.
            Vector3 back = position - worldPosition;
            N.Matrix4x4 world = N.Matrix4x4.CreateWorld(N.Vector3.Zero, new N.Vector3(back.x, back.y, back.z), N.Vector3.UnitY);
            rotation = new Quaternion(N.Quaternion.CreateFromRotationMatrix(world));
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject { get; }

        public Transform transform => gameObject.transform;

        internal Collision(GameObject other) => gameObject = other;
    }

    public class Camera : Component
    {
        /// <summary>
        /// Any camera counts in this stub. Unity's Camera.main returns the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
    }

    public class Animator : Component
    {
        /// <summary>The stand-in's record of what was set, for the host's view.</summary>
        public string lastTrigger;

        public void SetTrigger(string name) => lastTrigger = name;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
