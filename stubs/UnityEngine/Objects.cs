// Stand-in for the Unity engine, not the engine: objects, components, the scripts' base class and
// coroutines, written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        internal virtual bool Gone => destroyed;

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (ReferenceEquals(a, null) || a.Gone) && (ReferenceEquals(b, null) || b.Gone);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        internal virtual void Remove() => destroyed = true;

        public static void Destroy(Object obj, float t = 0)
        {
            // Unity's Destroy with no delay takes effect after the current Update loop; this stub
            // removes the object at once, so it compares equal to null right away.
            if (t > 0) Host.DestroyLater(obj, t);
            else obj.Remove();
        }

        public static void DestroyImmediate(Object obj) => obj.Remove();

        public static void DontDestroyOnLoad(Object target) =>
            (target as GameObject ?? ((Component)target).gameObject).persistent = true;

        public static T[] FindObjectsOfType<T>() where T : Object => Host.Live<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => Host.Live<T>().FirstOrDefault();

        /// <summary>
        /// Clones the whole hierarchy, points references inside it at the clones and wakes them.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var clones = new Dictionary<Object, Object>();
            GameObject root = Copy(original as GameObject ?? ((Component)(Object)original).gameObject, parent, clones);
            foreach (Component clone in clones.Values.OfType<Component>())
                for (Type type = clone.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(Fields))
                        if (field.GetValue(clone) is Object o && clones.TryGetValue(o, out Object copy)) field.SetValue(clone, copy);
                        else if (field.GetValue(clone) is UnityEventBase e) field.SetValue(clone, e.Copy());
            root.transform.position = position;
            root.transform.rotation = rotation;
            Host.Awake(clones.Values.OfType<MonoBehaviour>());
            return (T)clones[original];
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> clones)
        {
            // The clone keeps the original's name here, while Unity's Instantiate adds "(Clone)"
            // to it.
            var copy = (GameObject)original.MemberwiseClone();
            clones[original] = copy;
            copy.components = original.components.Select(c =>
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                return (Component)(clones[c] = clone);
            }).ToList();
            copy.transform = (Transform)clones[original.transform];
            copy.transform.children = new List<Transform>();
            copy.transform.parent = parent;
            Host.objects.Add(copy);
            foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform, clones);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool persistent;
        public Transform transform;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unity sends OnEnable and OnDisable to the object's scripts when this changes whether
        /// they are active; the stub only sets the flag.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>A Transform added (a RectTransform) takes the place of the one the object had.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class => !activeInHierarchy ? null
            : GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        internal override void Remove()
        {
            destroyed = true;
            Host.objects.Remove(this);
            foreach (Transform child in transform.children.ToList()) child.gameObject.Remove();
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Gone => destroyed || gameObject.destroyed;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();

        internal override void Remove()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }

        /// <summary>What the host's print of the screen says of this component, if anything.</summary>
        internal virtual string Show() => null;
    }

    /// <summary>Positions add up along the parents; rotation is kept but turns nothing.</summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion rotation;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// The relativeTo argument is ignored and the move is always along world axes, while Unity
        /// turns a Space.Self move by the transform's rotation.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo) => position += translation;
    }

    public class RectTransform : Transform { }

    public class ScriptableObject : Object { }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        /// <summary>Calls the engine message (Awake, Update, OnMouseDown…) if the script has it.</summary>
        internal void Send(string message)
        {
            try
            {
                // Unity runs an Awake, Start or other message that returns IEnumerator as a
                // coroutine; here the returned enumerator is dropped, so such a method's body
                // never runs.
                GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }
}
