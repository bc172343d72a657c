// Stand-in for the game engine's GameObject: a named holder of components with activity, tag, layer,
// lookup by name or path, and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NoCopy] internal readonly List<Component> comps = new List<Component>();
        [NoCopy] internal Transform tr;
        [NoCopy] internal bool active = true;
        [NoCopy] internal bool keep;      // kept across scene loads (DontDestroyOnLoad on the root)
        [NoCopy] internal bool inBuild;   // created while a scene was being built: wakes when the build ends
        [NoCopy] internal long serial;
        /// <summary>
        /// Any string can be assigned to tag in this stub, while Unity throws when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is accepted as the layer here, while Unity logs an error and rejects values
        /// outside 0 to 31.
        /// </summary>
        public int layer;

        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool _)
        {
            this.name = name;
            tr = new Transform { go = this };
            comps.Add(tr);
            Engine.Register(this);
        }

        public GameObject gameObject => this;
        public Transform transform => tr;
        public bool activeSelf => active;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentT)
                    if (!t.go.active || t.go.destroyed) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || active == value) return;
            active = value;
            Engine.Refresh(this, true);
        }

        public bool CompareTag(string t) => tag == t;

        public Component GetComponent(Type type)
        {
            foreach (var c in comps)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tr;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour mb) Engine.Sync(mb);
            return c;
        }

        public void SendMessage(string methodName, object value = null) => Engine.SendMessage(this, methodName, value, true);

        /// <summary>The first active object with this name, or with this "A/B" path of names.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (var go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != parts[0]) continue;
                if (fromRoot && go.tr.parent != null) continue;
                Transform t = go.tr;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    Transform next = null;
                    foreach (var child in t.children)
                        if (child.name == parts[i] && child.gameObject.active) { next = child; break; }
                    t = next;
                }
                if (t != null) return t.gameObject;
            }
            return null;
        }
    }
}
