// Stand-in for Unity's objects and components (not Unity itself): game objects with tags and a
// transform hierarchy, components looked up by type, and the scripts' coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a null test; Unity's conversion also reads false for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object exists) => exists != null;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

        /// <summary>
        /// Inactive children are searched too, unlike Unity's default, which skips inactive ones.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : class =>
            GetComponents<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();

        // Messages from the host (triggers, collisions) reach every script on the object.
        public void SendMessage(string methodName, object value)
        {
            // Unity's default option logs an error when no script on the object has the method;
            // here nothing is printed.
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
                Engine.Call(script, methodName, value);
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);
        public void Invoke(string methodName, float time) => StartCoroutine(Engine.Repeat(this, methodName, time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Engine.Repeat(this, methodName, time, repeatRate));
    }

    // Positions and rotations are kept in world space; a child does not move with its parent.
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 eulerAngles => rotation.eulerAngles;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent)
        {
            this.parent = parent;
            parent.children.Add(this);
        }

        // Turns forward toward the target, keeping up as world up.
        public void LookAt(Transform target)
        {
            Vector3 to = target.position - position;
            double flat = Math.Sqrt(to.x * to.x + to.z * to.z);
            rotation = Quaternion.Euler((float)(Math.Atan2(-to.y, flat) * Mathf.Rad2Deg), (float)(Math.Atan2(to.x, to.z) * Mathf.Rad2Deg), 0);
        }
    }
}
