// Unity stand-in: Unity is a whole engine that is not on this machine and that no registry serves.
// This file holds its object model (Object, GameObject, Component, Transform, MonoBehaviour) with
// only the members that the scripts in src/ and the example call. Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object reads as null, as in Unity.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // Takes effect at the end of the frame, or of the host's call.
        public static void Destroy(Object obj)
        {
            if (obj) Engine.doomed.Add(obj);
        }

        /// <summary>
        /// Here only a GameObject original is cloned: a Component is passed on as null, and a
        /// GameObject result can't be cast to a Component type. Unity instead clones the
        /// component's GameObject and returns the copy's component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)Engine.Instantiate(original as GameObject, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.All().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool root)
        {
            this.name = name;
            transform = Add(new Transform());
            if (root) Engine.roots.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parentTransform is null || transform.parentTransform.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Add(new T());
            if (!Engine.building && activeInHierarchy) Engine.Enable(component);
            return component;
        }

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (!Engine.building && was != activeInHierarchy) Engine.Activated(this, !was);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, since any string is compared. Unity
        /// throws for a tag missing from its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.All().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    // World position is the parent's position plus the local offset; rotation does not turn children.
    public sealed class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        /// <summary>
        /// Gives the same angles as rotation, because this stub never composes a parent's rotation.
        /// In Unity, local angles are relative to the parent.
        /// </summary>
        public Vector3 localEulerAngles => rotation.eulerAngles;

        public Vector3 forward
        {
            get
            {
                double x = rotation.eulerAngles.x * System.Math.PI / 180, y = rotation.eulerAngles.y * System.Math.PI / 180;
                return new Vector3((float)(System.Math.Cos(x) * System.Math.Sin(y)), (float)-System.Math.Sin(x), (float)(System.Math.Cos(x) * System.Math.Cos(y)));
            }
        }

        public Transform root => parentTransform is null ? this : parentTransform.root;
        public Transform GetChild(int index) => children[index];
        public int childCount => children.Count;

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                if (parentTransform is null) Engine.roots.Remove(gameObject);
                else parentTransform.children.Remove(this);
                parentTransform = value;
                if (value is null) Engine.roots.Add(gameObject);
                else value.children.Add(this);
                position = world;
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        // Runs the body up to its first yield at once.
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine, false);
        public void StopCoroutine(IEnumerator routine) => Engine.Stop(r => r.body == routine);
        public void Invoke(string methodName, float time) => Engine.Run(this, Engine.Invoker(this, methodName, time, -1), true);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Run(this, Engine.Invoker(this, methodName, time, repeatRate), true);
    }

    // Waits in scaled time.
    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
