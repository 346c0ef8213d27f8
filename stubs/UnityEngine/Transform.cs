// Stand-in for Unity's Transform: the parent/child hierarchy with local position, rotation and scale
// (engine stub). World values are composed through the parents: parent position + parent rotation *
// (parent scale * local position).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform up;
        Vector3 lp;
        Quaternion lr = Quaternion.identity;

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value.Normalized(); } }

        public Vector3 position
        {
            get { return up == null ? lp : up.TransformPoint(lp); }
            set { lp = up == null ? value : up.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return up == null ? lr : up.rotation * lr; }
            set { lr = up == null ? value.Normalized() : (up.rotation.Inverse() * value).Normalized(); }
        }

        /// <summary>
        /// Parent and local scales multiply axis by axis with no regard to rotation, unlike Unity,
        /// whose lossy scale can differ under a rotated parent with unequal scales.
        /// </summary>
        internal Vector3 lossyScale { get { return up == null ? localScale : Vector3.Scale(up.lossyScale, localScale); } }
        /// <summary>
        /// Only a getter here; Unity's eulerAngles can also be set.
        /// </summary>
        public Vector3 eulerAngles { get { return rotation.EulerAngles(); } }
        public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
        public Transform root { get { return up == null ? this : up.root; } }

        // Setting the parent keeps the world position, rotation and scale.
        public Transform parent
        {
            get { return up; }
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
                localScale = value == null ? s : Vector3.Scale(s, Vector3.Inverse(value.lossyScale));
            }
        }

        internal void AttachTo(Transform p)
        {
            up = p;
            p.children.Add(this);
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lp + lr * Vector3.Scale(localScale, p);
            return up == null ? v : up.TransformPoint(v);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (up != null) p = up.InverseTransformPoint(p);
            return Vector3.Scale(lr.Inverse() * (p - lp), Vector3.Inverse(localScale));
        }

        // A child by name, or a path of names ("a/b"); inactive children included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Rotate(Vector3 eulerAngles) { localRotation = lr * Quaternion.Euler(eulerAngles); }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
    }
}
