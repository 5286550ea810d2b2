// Stand-in for Unity's MonoBehaviour: coroutines, Invoke and print; the frame loop calls its messages.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; }
        public bool runInEditMode { get; set; }

        /// <summary>
        /// A null routine returns null here, where Unity throws a NullReferenceException. This
        /// method also does not check whether the GameObject is active, which Unity does before
        /// refusing with a logged error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            Coroutine c = new Coroutine(this, routine, null);
            PlayerLoop.StartCoroutine(c);
            return c;
        }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = PlayerLoop.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            IEnumerator e = m.Invoke(this, args) as IEnumerator;
            if (e == null) return null;
            Coroutine c = new Coroutine(this, e, methodName);
            PlayerLoop.StartCoroutine(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine) { PlayerLoop.StopCoroutines(this, routine, null); }
        public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, null, methodName); }
        public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, null, null); }

        public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { PlayerLoop.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { PlayerLoop.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return PlayerLoop.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
