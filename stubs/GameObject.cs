// Stand-in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour: components, the own
// active flag of Unity 3 (`active`, SetActiveRecursively), Find, SendMessage and Invoke.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        internal bool mActive = true;
        internal bool mKeepOnLoad;
        internal bool mIsAsset;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            var t = new Transform();
            t.mGameObject = this;
            mComponents.Add(t);
            if (register) { Engine.Register(this); }
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)mComponents[0]; } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public bool active
        {
            get { return mActive; }
            set
            {
                if (mActive == value) { return; }
                mActive = value;
                if (value) { Engine.Activate(this); } else { Engine.Deactivate(this); }
            }
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.mChildren.ToArray()) { child.gameObject.SetActiveRecursively(state); }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            mComponents.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
        public Component GetComponent(Type type) { return mComponents.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.mDestroyed); }
        public Component GetComponent(string type) { return mComponents.FirstOrDefault(c => c.GetType().Name == type && !c.mDestroyed); }

        public T[] GetComponents<T>() where T : class { return mComponents.Where(c => !c.mDestroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() where T : class
        {
            var list = new List<T>();
            Collect(this, list, true);
            return list.ToArray();
        }
        internal static void Collect<T>(GameObject go, List<T> list, bool activeOnly) where T : class
        {
            if (activeOnly && !go.mActive) { return; }
            foreach (Component c in go.mComponents) { if (c is T && !c.mDestroyed) { list.Add(c as T); } }
            foreach (Transform child in go.transform.mChildren) { Collect(child.gameObject, list, activeOnly); }
        }

        public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options); }
        public void SendMessage(string methodName, object value) { Send(methodName, value, true, SendMessageOptions.RequireReceiver); }
        void Send(string methodName, object value, bool hasArg, SendMessageOptions options)
        {
            bool received = false;
            if (mActive && !mDestroyed)
            {
                foreach (Component c in mComponents.ToArray())
                {
                    if (c is MonoBehaviour && !c.mDestroyed) { received |= Engine.Call(c, methodName, hasArg, value); }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        /// <summary>
        /// SampleAnimation has an empty body in this stub, so neither the clip nor the time is
        /// applied and no transform or other property changes, unlike Unity, which poses the object
        /// as the clip has it at that time.
        /// </summary>
        public void SampleAnimation(AnimationClip clip, float time) { }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Split(new[] { '/' }, 2);
                GameObject root = Engine.SceneObjects().FirstOrDefault(g => g.mActive && g.name == parts[0] && g.transform.parent == null);
                Transform t = root != null ? root.transform.Find(parts[1]) : null;
                return t != null ? t.gameObject : null;
            }
            return Engine.SceneObjects().FirstOrDefault(g => g.mActive && g.name == name);
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public Animation animation { get { return mGameObject.animation; } }
        public Rigidbody rigidbody { get { return mGameObject.rigidbody; } }
        public Camera camera { get { return mGameObject.camera; } }
        public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
        public T GetComponent<T>() where T : class { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
        public Component GetComponent(string type) { return mGameObject.GetComponent(type); }
        public T[] GetComponents<T>() where T : class { return mGameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() where T : class { return mGameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return mGameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName, SendMessageOptions options) { mGameObject.SendMessage(methodName, options); }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) { return; }
                mEnabled = value;
                Engine.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted, mOnEnableCalled;
        public bool useGUILayout = true;
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
    }
}
