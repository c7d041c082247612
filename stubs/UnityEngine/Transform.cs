// Stand-in for Unity's Transform and RectTransform (not Unity's code): a 2D hierarchy in which a
// child's position and z rotation follow its parent's.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        Vector3 localPosition;
        Vector3 localEuler;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// The object keeps its place and turn in the world, as in Unity.
        /// </summary>
        public void SetParent(Transform value)
        {
            var worldPosition = position;
            var worldEuler = eulerAngles;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTransform = value;
            if (value != null) value.children.Add(this);
            else Engine.roots.Add(gameObject);
            position = worldPosition;
            eulerAngles = worldEuler;
        }

        /// <summary>
        /// Only z angles add up through the parent chain, unlike Unity, which composes full 3D
        /// rotations; x and y stay local.
        /// </summary>
        float angle { get { return localEuler.z + (parentTransform == null ? 0f : parentTransform.angle); } }

        public Vector3 position
        {
            // Parent scale is left out, unlike Unity, whose world position also scales the local
            // offset by the parents' scale.
            get { return parentTransform == null ? localPosition : parentTransform.position + Rotate(localPosition, parentTransform.angle); }
            set { localPosition = parentTransform == null ? value : Rotate(value - parentTransform.position, -parentTransform.angle); }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(localEuler.x, localEuler.y, (angle % 360f + 360f) % 360f); }
            set { localEuler = new Vector3(value.x, value.y, value.z - (parentTransform == null ? 0f : parentTransform.angle)); }
        }

        public Quaternion rotation
        {
            get { return new Quaternion { euler = eulerAngles }; }
            set { eulerAngles = value.euler; }
        }

        public Vector3 right
        {
            get { return Rotate(new Vector3(1f, 0f, 0f), angle); }
            set { eulerAngles = new Vector3(localEuler.x, localEuler.y, (float)(Math.Atan2(value.y, value.x) * 180 / Math.PI)); }
        }

        public Vector3 up { get { return Rotate(new Vector3(0f, 1f, 0f), angle); } }

        /// <summary>
        /// Moves along the object's own turned axes.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position = position + Rotate(translation, angle);
        }

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            double a = degrees * Math.PI / 180;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    public class RectTransform : Transform { }
}
