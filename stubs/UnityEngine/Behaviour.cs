// Stand-in for the Unity engine: Behaviour, MonoBehaviour, coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        internal int frame;
        internal double time;
        internal Coroutine waitFor;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal Host.Callbacks cb;

        public MonoBehaviour() { cb = Host.CallbacksOf(GetType()); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object r = Host.Call(this, Host.Find(GetType(), methodName), value, value != null);
            if (r is IEnumerator) return Host.StartCoroutine(this, (IEnumerator)r, methodName);
            if (r == null) Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return new Coroutine { done = true };
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Host.coroutines)
                if (c.owner == this && c.name == methodName) c.done = true;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Invocation(this, methodName, time, repeatRate));
        }
    }
}
