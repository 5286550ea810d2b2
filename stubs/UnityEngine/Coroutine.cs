// Stand-in for Unity's coroutine objects and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class YieldInstruction { }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_WaitFrame = -1;        // resumes on a later frame than this one
        internal float m_ResumeTime = -1f;    // game time to wait for
        internal float m_ResumeRealtime = -1f;
        internal bool m_WaitEndOfFrame;
        internal Coroutine m_WaitCoroutine;
        internal AsyncOperation m_WaitOperation;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner; m_Root = routine; m_MethodName = methodName;
            m_Stack.Push(routine);
        }

        internal void Stop() { m_Done = true; m_Stack.Clear(); }

        internal bool IsWaiting(bool endOfFrame)
        {
            if (m_WaitEndOfFrame) return !endOfFrame;
            if (m_WaitFrame >= Time.frameCount) return true;
            if (m_ResumeTime >= 0f && Time.time < m_ResumeTime) return true;
            if (m_ResumeRealtime >= 0f && Time.realtimeSinceStartup < m_ResumeRealtime) return true;
            if (m_WaitCoroutine != null && !m_WaitCoroutine.m_Done) return true;
            if (m_WaitOperation != null && !m_WaitOperation.isDone) return true;
            return false;
        }

        // Runs the coroutine up to its next yield; false once it has finished.
        internal bool Advance()
        {
            m_WaitFrame = -1; m_ResumeTime = -1f; m_ResumeRealtime = -1f; m_WaitEndOfFrame = false;
            m_WaitCoroutine = null; m_WaitOperation = null;
            while (!m_Done)
            {
                if (m_Stack.Count == 0) { m_Done = true; break; }
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); break; }
                if (m_Done) break;
                if (!more) { m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y == null) { m_WaitFrame = Time.frameCount; return true; }
                if (y is WaitForSeconds) { m_ResumeTime = Time.time + ((WaitForSeconds)y).m_Seconds; m_WaitFrame = Time.frameCount; return true; }
                if (y is WaitForSecondsRealtime) { m_ResumeRealtime = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)y).waitTime; m_WaitFrame = Time.frameCount; return true; }
                if (y is WaitForEndOfFrame) { m_WaitEndOfFrame = true; return true; }
                if (y is Coroutine) { m_WaitCoroutine = (Coroutine)y; if (!m_WaitCoroutine.m_Done) return true; continue; }
                if (y is AsyncOperation) { m_WaitOperation = (AsyncOperation)y; if (!m_WaitOperation.isDone) return true; continue; }
                if (y is IEnumerator) { m_Stack.Push((IEnumerator)y); continue; }
                m_WaitFrame = Time.frameCount; return true;
            }
            return false;
        }
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public partial class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntil = -1f;
        public float waitTime;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                return Time.realtimeSinceStartup < m_WaitUntil;
            }
        }
    }
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public sealed partial class WaitForFixedUpdate : YieldInstruction { }

    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public sealed partial class WaitUntil : CustomYieldInstruction
    {
        Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }
    public sealed partial class WaitWhile : CustomYieldInstruction
    {
        Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// A new operation here already counts as finished with progress 1, so yielding it does not
        /// wait. In Unity, an operation returned by an async load starts unfinished.
        /// </summary>
        internal bool m_IsDone = true;
        internal float m_Progress = 1f;
        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_Progress; } }
        public int priority { get; set; }
        /// <summary>
        /// The stub stores this flag and nothing reads it. In Unity, setting it to false holds a
        /// scene load at progress 0.9, with isDone false, until it is set back to true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed
        {
            add { if (m_IsDone) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }
        Action<AsyncOperation> m_Completed;
        internal void Finish() { m_IsDone = true; m_Progress = 1f; if (m_Completed != null) m_Completed(this); }
    }
}
