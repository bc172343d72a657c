// Stand-in for the game engine's Transform: parent and children, local and world position (world =
// parent's position + local), rotation kept in step with Euler angles, scale, lookup and enumeration.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Vector3 localPos;
        Vector3 localEuler;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;
        [NoCopy] internal Transform parentT;
        [NoCopy] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 position
        {
            // Here the world position is the ancestors' local positions summed; Unity also applies
            // the parents' rotation and scale.
            get => parentT == null ? localPos : parentT.position + localPos;
            set => localPos = parentT == null ? value : value - parentT.position;
        }
        public Vector3 localScale { get => scale; set => scale = value; }

        public Vector3 localEulerAngles
        {
            // Returns the angles as last set. Unity derives them from the rotation, so a z of −30
            // reads back there as 330.
            get => localEuler;
            set { localEuler = value; localRot = Quaternion.Euler(value); }
        }
        public Quaternion localRotation
        {
            get => localRot;
            set { localRot = value.Normalized(); localEuler = localRot.eulerAngles; }
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Transform parent { get => parentT; set => SetParent(value, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentT) return;
            for (var t = newParent; t != null; t = t.parentT)
                if (t == this) throw new InvalidOperationException("A transform cannot be its own ancestor.");
            Vector3 world = position;
            Quaternion worldRot = rotation;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) { position = world; if (worldRot != rotation) rotation = worldRot; }
            Engine.Refresh(go, true);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
            return children[index];
        }

        /// <summary>The child with this name, or the descendant with this "a/b" path; inactive ones included.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude < 1e-12f) return;
            rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public void Rotate(Vector3 eulers)
        {
            if (eulers.x == 0 && eulers.y == 0) { localEulerAngles = localEuler + new Vector3(0, 0, eulers.z); return; }
            localRotation = localRot * Quaternion.Euler(eulers);
        }
    }
}
