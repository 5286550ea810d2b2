// Stand-in for Unity's player loop: the host program and tests step frames through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class PlayerLoop
    {
        /// <summary>
        /// Unity measures each frame's length from real elapsed time. Here a frame lasts whatever
        /// the caller passes to Step, and this value when no length is given.
        /// </summary>
        public const float DefaultDeltaTime = 1f / 30f;

        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Action> s_EndOfFrame = new List<Action>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
        }

        /// <summary>Runs one frame of the given game-time length.</summary>
        public static void Step(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            MonoBehaviour[] live = s_Behaviours.ToArray();

            foreach (MonoBehaviour mb in live)
            {
                if (!IsRunning(mb) || mb.m_Started) continue;
                mb.m_Started = true;
                CallMessage(mb, "Start", null, false);
            }
            Time.inFixedTimeStep = true;
            // Unity runs FixedUpdate zero or more times a frame, as many fixed steps of
            // Time.fixedDeltaTime as the elapsed time covers. Here FixedUpdate runs exactly once
            // in every Step, whatever deltaTime is, and the trigger pass after it also runs once.
            foreach (MonoBehaviour mb in live) if (IsRunning(mb) && mb.m_Started) CallMessage(mb, "FixedUpdate", null, false);
            Time.inFixedTimeStep = false;
            StepTriggers();
            // Unity resumes coroutines that yielded WaitForFixedUpdate right after the physics
            // step. This pass never advances any coroutine, because StepCoroutines skips every one
            // in this phase. It only stops those whose owner is destroyed or inactive.
            StepCoroutines(typeof(WaitForFixedUpdate));
            foreach (MonoBehaviour mb in live) if (IsRunning(mb) && mb.m_Started) CallMessage(mb, "Update", null, false);
            RunDestroys();    // as the engine destroys after the Update loop: no later call of the frame (an Invoke) reaches what was destroyed
            StepAgents(Time.deltaTime);
            StepCoroutines(null);
            foreach (MonoBehaviour mb in live) if (IsRunning(mb) && mb.m_Started) CallMessage(mb, "LateUpdate", null, false);
            RunInvokes();
            StepCoroutines(typeof(WaitForEndOfFrame));
            if (s_EndOfFrame.Count > 0)
            {
                Action[] actions = s_EndOfFrame.ToArray();
                s_EndOfFrame.Clear();
                foreach (Action a in actions) a();
            }
            RunDestroys();
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        public static void Step() { Step(DefaultDeltaTime); }

        /// <summary>Runs n frames of the default length.</summary>
        public static void RunFrames(int n) { RunFrames(n, DefaultDeltaTime); }
        public static void RunFrames(int n, float deltaTime) { for (int i = 0; i < n; i++) Step(deltaTime); }

        /// <summary>Runs frames until the condition holds or maxFrames have run; true if it holds.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Step(DefaultDeltaTime);
            }
            return condition();
        }

        /// <summary>Forgets every object, coroutine and pending call and sets the clock back to zero.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            GameObject.s_All.Clear();
            UnityEngine.SceneManagement.SceneManager.s_Placeholders.Clear();
            s_Behaviours.Clear();
            s_Agents.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_EndOfFrame.Clear();
            Time.ResetClock();
            Input.ResetInputAxes();    // a key pressed at a frame of the old clock is not pressed again when the new one gets there
        }

        static bool IsRunning(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_OnEnableCalled && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy;
        }

        internal static void Register(MonoBehaviour mb) { s_Behaviours.Add(mb); }

        static readonly List<NavMeshAgent> s_Agents = new List<NavMeshAgent>();
        internal static void RegisterAgent(NavMeshAgent a) { s_Agents.Add(a); }
        static void StepAgents(float dt)
        {
            if (s_Agents.Count == 0) return;
            s_Agents.RemoveAll(a => a.m_Destroyed);
            foreach (NavMeshAgent a in s_Agents.ToArray()) a.StepAgent(dt);
        }

        internal static void AtEndOfFrame(Action a) { s_EndOfFrame.Add(a); }

        // ---- coroutines ----
        internal static void StartCoroutine(Coroutine c)
        {
            if (c.m_Owner != null && (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + c.m_Owner.name + "' is inactive!");
                c.Stop();
                return;
            }
            if (c.Advance()) s_Coroutines.Add(c);
        }

        static void StepCoroutines(Type phase)
        {
            if (s_Coroutines.Count == 0) return;
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner != null && (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy)) { c.Stop(); continue; }
                bool endOfFrame = phase == typeof(WaitForEndOfFrame);
                if (phase == null && c.m_WaitEndOfFrame) continue;
                if (phase == typeof(WaitForFixedUpdate)) continue;
                if (c.IsWaiting(endOfFrame)) continue;
                if (endOfFrame && !c.m_WaitEndOfFrame) continue;
                c.Advance();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            foreach (Coroutine c in s_Coroutines)
            {
                if (c.m_Owner != owner) continue;
                if (routine != null && c.m_Root != routine) continue;
                if (methodName != null && c.m_MethodName != methodName) continue;
                c.Stop();
            }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + time, Repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(e => e.Owner == (object)owner && (method == null || e.Method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (e.Owner == (object)owner && (method == null || e.Method == method)) return true;
            return false;
        }
        static void RunInvokes()
        {
            if (s_Invokes.Count == 0) return;
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Time > Time.time || !s_Invokes.Contains(e)) continue;
                if (e.Owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (e.Repeat > 0f) e.Time += e.Repeat; else s_Invokes.Remove(e);
                if (e.Repeat > 0f && !IsRunning(e.Owner)) continue;
                CallMessage(e.Owner, e.Method, null, false);
            }
        }

        // ---- Destroy ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }
        static void RunDestroys()
        {
            if (s_Destroys.Count == 0) return;
            List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
            for (int i = s_Destroys.Count - 1; i >= 0; i--)
                if (s_Destroys[i].Value <= Time.time) { due.Insert(0, s_Destroys[i]); s_Destroys.RemoveAt(i); }
            foreach (KeyValuePair<Object, float> kv in due) Object.DestroyNow(kv.Key);
        }

        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in GameObject.s_All.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad) go.DestroyHierarchy();
        }

        // ---- reflection of messages ----
        internal static MethodInfo FindMethod(Type type, string name) { return PickMethod(type, name, false); }

        static MethodInfo PickMethod(Type type, string name, bool withArgument)
        {
            MethodInfo fallback = null;
            foreach (MethodInfo m in GetMethods(type, name))
            {
                if (m.GetParameters().Length == (withArgument ? 1 : 0)) return m;
                if (fallback == null) fallback = m;
            }
            return fallback;
        }

        static MethodInfo[] GetMethods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_Methods.TryGetValue(type, out byName)) { byName = new Dictionary<string, MethodInfo[]>(); s_Methods[type] = byName; }
            MethodInfo[] found;
            if (byName.TryGetValue(name, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
                if (list.Count > 0) break;
            }
            found = list.ToArray();
            byName[name] = found;
            return found;
        }

        /// <summary>Calls a message method on a behaviour the way Unity does; an exception is logged, not thrown. True if the method exists.</summary>
        internal static bool CallMessage(MonoBehaviour mb, string name, object value, bool withArgument)
        {
            MethodInfo m = PickMethod(mb.GetType(), name, withArgument && value != null);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                object v = value;
                if (v == null && ps[0].ParameterType.IsValueType) v = Activator.CreateInstance(ps[0].ParameterType);
                args = new object[] { v };
            }
            try
            {
                IEnumerator e = m.Invoke(mb, args) as IEnumerator;
                if (e != null && !mb.m_Destroyed) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (ArgumentException ex) { Debug.LogException(ex); }
            return true;
        }

        internal static Type FindType(string name)
        {
            Type t;
            if (s_Types.TryGetValue(name, out t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = a.GetType(name, false);
                if (t != null) break;
                try
                {
                    foreach (Type x in a.GetTypes()) if (x.Name == name) { t = x; break; }
                }
                catch (ReflectionTypeLoadException) { }
                if (t != null) break;
            }
            s_Types[name] = t;
            return t;
        }
    }
}

namespace UnityEngine
{
    public static partial class PlayerLoop
    {
        /// <summary>Sends a message to every live behaviour (as Unity does for OnLevelWasLoaded and OnApplicationQuit).</summary>
        public static void BroadcastToAll(string message, object value)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy)
                    CallMessage(mb, message, value, value != null);
        }

        internal static void CallMessageOn(object target, string name)
        {
            MethodInfo m = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) return;
            try { m.Invoke(target, null); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        }
    }
}
