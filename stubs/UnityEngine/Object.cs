// Stand-in for Unity's objects, components and hierarchy, written from this project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; } = "";
        internal bool destroyed;
        internal Func<GameObject> prefabBuilder;

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only objects with a registered prefab builder can be copied, and the builder makes a
            // fresh object rather than a clone; Unity clones any Object.
            if (original is GameObject prefab && prefab.prefabBuilder != null)
                return (T)(Object)prefab.prefabBuilder();
            throw new NotSupportedException("only registered prefabs can be instantiated");
        }

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null) Player.destroyQueue.Add(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && this == null;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public RectTransform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform here, whereas Unity gives a plain Transform unless
            // a RectTransform is added.
            transform = AttachComponent(new RectTransform());
            Player.roots.Add(transform);
            foreach (Type type in components) AttachComponent((Component)Activator.CreateInstance(type));
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            // Only deactivation is reported; turning an object back on runs nothing here, while
            // Unity calls OnEnable.
            if (wasActive && !activeInHierarchy) Player.CallDisable(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        public T AddComponent<T>() where T : Component, new() => AttachComponent(new T());

        T AttachComponent<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public RectTransform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal bool started;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal object waitFor;
        internal MonoBehaviour owner;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        /// <summary>Runs to the first yield at once, then advances once a frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            if (Player.Step(co)) Player.coroutines.Add(co);
            return co;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Adds up local positions along the parent chain and ignores parent rotation and scale,
        /// which Unity's world position takes into account.
        /// </summary>
        public Vector3 position => parentTransform == null ? localPosition : parentTransform.position + localPosition;

        public void SetParent(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Player.roots.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Player.roots.Add(this);
        }

        /// <summary>Follows a/b/c through direct children, inactive ones included.</summary>
        public Transform Find(string path)
        {
            Transform node = this;
            foreach (string part in path.Split('/'))
            {
                node = node.children.Find(c => c.gameObject.name == part);
                if (node == null) return null;
            }
            return node;
        }

        public void GetLocalPositionAndRotation(out Vector3 pos, out Quaternion rot)
        {
            pos = localPosition;
            rot = localRotation;
        }

        public void SetLocalPositionAndRotation(Vector3 pos, Quaternion rot)
        {
            localPosition = pos;
            localRotation = rot;
        }

        public void GetPositionAndRotation(out Vector3 pos, out Quaternion rot)
        {
            pos = position;
            // Gives the local rotation, unlike Unity, which gives the world rotation.
            rot = localRotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
