// A plain stand-in for Unity's Transform and RectTransform (not Unity's code): the parent/children tree, local and
// world position/rotation/scale, sibling order, and the rect values of UI objects. Find conjures missing paths.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, rotation and scale of an object, and its place in the tree.</summary>
    public class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
        private Vector3 _mLocalPosition = Vector3.zero;
        private Quaternion _mLocalRotation = Quaternion.identity;
        private Vector3 _mLocalScale = Vector3.one;

        internal Transform() { }

        // ---------------------------------------------------------------- tree

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return _children.Count; } }

        public Transform GetChild(int index) { return _children[index]; }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == _parent) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            var before = GameObject.ActiveStates(gameObject);
            bool wasInScene = gameObject._inScene;
            AttachTo(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
                _mLocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if ((object)p == null && wasInScene) Host.Roots.Add(this);
            if (!wasInScene && (object)p != null && p.gameObject._inScene) GameObject.EnterScene(gameObject, false);
            else GameObject.ApplyActiveChanges(before);
        }

        /// <summary>Moves this node under p (or out of the tree when p is null), keeping the local values.</summary>
        internal void AttachTo(Transform p)
        {
            Detach();
            _parent = p;
            if ((object)p != null) p._children.Add(this);
        }

        /// <summary>Takes this node out of its parent (or out of the scene's roots).</summary>
        internal void Detach()
        {
            if ((object)_parent != null) _parent._children.Remove(this);
            else Host.Roots.Remove(this);
            _parent = null;
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> list = Siblings;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        private List<Transform> Siblings { get { return (object)_parent != null ? _parent._children : Host.Roots; } }

        /// <summary>
        /// The descendant at "a/b/c". Scenes are not written here, so the missing objects of the path are made
        /// (active, on the parent's layer) and the last one is returned.
        /// </summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.FindChildExact(part);
                if ((object)next == null)
                {
                    var go = new GameObject(part, false);
                    go.layer = t.gameObject.layer;
                    next = go.transform;
                    if (t.gameObject._inScene) next.SetParent(t, false);
                    else next.AttachTo(t);
                }
                t = next;
            }
            return t;
        }

        internal Transform FindChildExact(string part)
        {
            foreach (Transform c in _children)
                if (!c._destroyed && c.gameObject.name == part) return c;
            return null;
        }

        // ---------------------------------------------------------------- local values

        public Vector3 localPosition { get { return _mLocalPosition; } set { _mLocalPosition = value; } }

        public Quaternion localRotation { get { return _mLocalRotation; } set { _mLocalRotation = value; } }

        public Vector3 localScale { get { return _mLocalScale; } set { _mLocalScale = value; } }

        internal virtual void CopyLocalFrom(Transform src)
        {
            _mLocalPosition = src._mLocalPosition;
            _mLocalRotation = src._mLocalRotation;
            _mLocalScale = src._mLocalScale;
        }

        // ---------------------------------------------------------------- world values

        public Vector3 position
        {
            get { return (object)_parent == null ? _mLocalPosition : _parent.TransformPoint(_mLocalPosition); }
            set { _mLocalPosition = (object)_parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)_parent == null ? _mLocalRotation : _parent.rotation * _mLocalRotation; }
            set { _mLocalRotation = (object)_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = _mLocalScale;
                return (object)_parent == null ? s : Vector3.Scale(_parent.lossyScale, s);
            }
        }

        /// <summary>A point in this transform's space to world space.</summary>
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = _mLocalPosition + _mLocalRotation * Vector3.Scale(_mLocalScale, p);
            return (object)_parent == null ? v : _parent.TransformPoint(v);
        }

        /// <summary>A world point to this transform's space.</summary>
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = (object)_parent == null ? p : _parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(_mLocalRotation) * (q - _mLocalPosition);
            return new Vector3(Div(v.x, _mLocalScale.x), Div(v.y, _mLocalScale.y), Div(v.z, _mLocalScale.z));
        }

        private static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
    }

    /// <summary>
    /// The transform of every object here. anchoredPosition is kept as the local x/y (the anchors' reference
    /// point is the parent's origin); rect's size is sizeDelta plus the parent's size times the anchors' spread.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        private Vector2 _mAnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 _mAnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 _mPivot = new Vector2(0.5f, 0.5f);
        private Vector2 _mSizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 anchorMin { get { return _mAnchorMin; } set { _mAnchorMin = value; } }

        public Vector2 anchorMax { get { return _mAnchorMax; } set { _mAnchorMax = value; } }

        public Vector2 pivot { get { return _mPivot; } set { _mPivot = value; } }

        public Vector2 sizeDelta { get { return _mSizeDelta; } set { _mSizeDelta = value; } }

        public Rect rect
        {
            get
            {
                Vector2 parentSize = _parent is RectTransform p ? p.rect.size : new Vector2(Screen.width, Screen.height);
                Vector2 size = _mSizeDelta + Vector2.Scale(parentSize, _mAnchorMax - _mAnchorMin);
                return new Rect(-_mPivot.x * size.x, -_mPivot.y * size.y, size.x, size.y);
            }
        }

        internal override void CopyLocalFrom(Transform src)
        {
            base.CopyLocalFrom(src);
            if (src is RectTransform r)
            {
                _mAnchorMin = r._mAnchorMin;
                _mAnchorMax = r._mAnchorMax;
                _mPivot = r._mPivot;
                _mSizeDelta = r._mSizeDelta;
            }
        }
    }
}
