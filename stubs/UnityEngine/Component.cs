// Stand-in for the game engine's Component, Behaviour and MonoBehaviour (coroutines, Invoke,
// SendMessage) and the yield instructions a coroutine can return.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NoCopy] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        /// <summary>
        /// This is a plain string comparison, so a tag that is not defined just gives false here,
        /// whereas Unity reports the tag as not defined.
        /// </summary>
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb) Engine.Sync(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NoCopy] internal bool awoken, onEnabled, started, destroyQueued;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine; a coroutine that yields it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal WaitKind wait;
        internal double until;
        internal int yieldFrame;
        internal bool yieldedAtEnd;
        internal Coroutine child;
        internal Coroutine() { }
    }

    internal enum WaitKind { Running, NextFrame, Seconds, EndOfFrame, Child }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
