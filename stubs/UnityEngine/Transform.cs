// Stand-in for the Unity engine: the Transform hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform par;
        internal List<Transform> kids = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }

        public Vector3 position
        {
            get { return par == null ? lp : par.TransformPoint(lp); }
            set { lp = par == null ? value : par.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return par == null ? lr : par.rotation * lr; }
            set { lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
        }

        public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Transform parent
        {
            get { return par; }
            set
            {
                if (value == par) return;
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                if (par != null) par.kids.Remove(this);
                par = value;
                if (value != null) value.kids.Add(this);
                if (value != null && !value.go.inScene) Host.Prefab(go);
                position = p;
                rotation = r;
                if (value != null)
                {
                    Vector3 q = value.lossyScale;
                    ls = new Vector3(Div(s.x, q.x), Div(s.y, q.y), Div(s.z, q.z));
                }
                else ls = s;
            }
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lp + lr * Vector3.Scale(ls, p);
            return par == null ? v : par.TransformPoint(v);
        }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 v = Quaternion.Inverse(lr) * ((par == null ? w : par.InverseTransformPoint(w)) - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }

        public void Translate(Vector3 v) { Translate(v, Space.Self); }
        public void Translate(Vector3 v, Space space) { position += space == Space.World ? v : rotation * v; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }

        public int childCount { get { return kids.Count; } }
        public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform k in t.kids)
                    if (k.name == part && !k.destroyed) { next = k; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }
}
