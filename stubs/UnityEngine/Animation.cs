// Stand-in for Unity's animation: Animator and Animation keep the state they are told to play (an animator starts in its
// default state where the art names one); clips have a length; curves evaluate their keys.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2, BasedOnRenderers = 1 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1, BasedOnClipBounds = 2, BasedOnUserBounds = 3 }

    public partial class Motion : Object { }

    public partial class AnimationClip : Motion
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        /// <summary>
        /// This follows wrapMode, so only Loop counts, while in Unity isLooping reflects the clip's
        /// own loop setting.
        /// </summary>
        public bool isLooping { get { return wrapMode == WrapMode.Loop; } }
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        public void AddEvent(AnimationEvent evt) { List<AnimationEvent> l = new List<AnimationEvent>(events); l.Add(evt); events = l.ToArray(); }
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { }
    }

    public partial class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public partial class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }
    public partial class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        /// <summary>
        /// Overrides live only in this dictionary and animationClips stays empty, so an Animator
        /// given this controller finds no clips and works with a length of 1. Unity lists the base
        /// controller's clips with the overrides applied.
        /// </summary>
        public AnimationClip this[string name] { get { AnimationClip c; m_Overrides.TryGetValue(name, out c); return c; } set { m_Overrides[name] = value; } }
    }
    public partial class Avatar : Object { public bool isValid { get { return true; } } public bool isHuman { get { return false; } } }

    public partial struct AnimatorStateInfo
    {
        internal int m_Hash;
        internal float m_NormalizedTime, m_Length;
        internal bool m_Loop;
        /// <summary>
        /// This compares against the hash of exactly the name played, so IsName("Base Layer.Run")
        /// fails after Play("Run"), while Unity accepts either the short name or the full path.
        /// </summary>
        public bool IsName(string name) { return Animator.StringToHash(name) == m_Hash; }
        /// <summary>
        /// State tags are not kept here, so IsTag is always false and tagHash is 0, and speed below
        /// is always 1, while Unity reports the state's own values.
        /// </summary>
        public bool IsTag(string tag) { return false; }
        public int fullPathHash { get { return m_Hash; } }
        public int nameHash { get { return m_Hash; } }
        public int shortNameHash { get { return m_Hash; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public float speed { get { return 1f; } }
        public bool loop { get { return m_Loop; } }
        public int tagHash { get { return 0; } }
    }
    public partial struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public partial class Animator : Behaviour
    {
        readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
        int m_StateHash;
        float m_StateStart;
        string m_StateName;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public float speed { get; set; } = 1f;
        public float playbackTime { get; set; }
        public Vector3 rootPosition { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rootRotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public Vector3 deltaPosition { get { return Vector3.zero; } }
        public Quaternion deltaRotation { get { return Quaternion.identity; } }
        public Vector3 velocity { get { return Vector3.zero; } }
        public bool isInitialized { get { return true; } }
        public bool hasRootMotion { get { return false; } }
        public bool isHuman { get { return false; } }
        public int layerCount { get { return 1; } }
        public bool logWarnings { get; set; } = true;
        public bool fireEvents { get; set; } = true;
        /// <summary>The name of the state last played.</summary>
        public string CurrentStateName { get { return m_StateName; } }
        /// <summary>The state it enters when made: its controller's default state (a blank prefab's layout names it).</summary>
        [SerializeField] internal string m_DefaultState;
        internal override void OnAdded() { if (m_DefaultState != null) Play(m_DefaultState); }

        /// <summary>
        /// This is built on string.GetHashCode, so its values differ from Unity's and, on runtimes
        /// with randomised string hashing, between runs. Only hashes made by this method in the
        /// same run match.
        /// </summary>
        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

        AnimationClip ClipOf(string state)
        {
            if (runtimeAnimatorController != null)
                foreach (AnimationClip c in runtimeAnimatorController.animationClips) if (c != null && c.name == state) return c;
            return null;
        }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_StateName = stateName;
            m_StateHash = StringToHash(stateName);
            AnimationClip c = ClipOf(stateName);
            m_StateStart = Time.time - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * (c == null ? 1f : c.length));
        }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }
        /// <summary>
        /// normalizedTime is ignored and the name is cleared, so state info after playing by hash
        /// finds no clip and works with a length of 1, while Unity starts at the given time.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) { m_StateHash = stateNameHash; m_StateName = null; m_StateStart = Time.time; }
        /// <summary>
        /// The CrossFade overloads switch at once with no blend, and IsInTransition is always
        /// false, while Unity blends over transitionDuration.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName, -1, 0f); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer, 0f); }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
        public void CrossFade(int stateNameHash, float transitionDuration) { Play(stateNameHash); }
        public void CrossFade(int stateNameHash, float transitionDuration, int layer) { Play(stateNameHash, layer); }
        public void CrossFade(int stateNameHash, float transitionDuration, int layer, float normalizedTime) { Play(stateNameHash, layer, normalizedTime); }
        public void CrossFadeInFixedTime(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFadeInFixedTime(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
        public void Stop() { }
        public void StartPlayback() { }
        public void StopPlayback() { }
        public void Rebind() { }
        /// <summary>
        /// Unity evaluates the animator by deltaTime. Here only the start moves back, so
        /// normalizedTime grows by deltaTime × speed / length.
        /// </summary>
        public void Update(float deltaTime) { m_StateStart -= deltaTime; }
        /// <summary>
        /// Always true here, while Unity returns false for a state the controller lacks.
        /// </summary>
        public bool HasState(int layerIndex, int stateID) { return true; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimationClip c = m_StateName == null ? null : ClipOf(m_StateName);
            float len = c == null ? 1f : c.length;
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.m_Hash = m_StateHash;
            info.m_Length = len;
            info.m_Loop = c != null && c.isLooping;
            info.m_NormalizedTime = len <= 0f ? 1f : (Time.time - m_StateStart) * speed / len;
            return info;
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public bool IsInTransition(int layerIndex) { return false; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip c = m_StateName == null ? null : ClipOf(m_StateName);
            // With no clip found, a blank clip named after the state is returned, so the array
            // always has one entry, while Unity returns an empty array.
            if (c == null) { c = new AnimationClip(); c.name = m_StateName ?? ""; }
            AnimatorClipInfo i = new AnimatorClipInfo(); i.clip = c; i.weight = 1f;
            return new AnimatorClipInfo[] { i };
        }

        /// <summary>
        /// Triggers stay set here until ResetTrigger, while Unity clears one when a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name) { m_Parameters[StringToHash(name)] = true; }
        public void SetTrigger(int id) { m_Parameters[id] = true; }
        public void ResetTrigger(string name) { m_Parameters[StringToHash(name)] = false; }
        public void ResetTrigger(int id) { m_Parameters[id] = false; }
        public void SetBool(string name, bool value) { m_Parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Parameters[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { object v; return m_Parameters.TryGetValue(id, out v) && v is bool && (bool)v; }
        public void SetFloat(string name, float value) { m_Parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Parameters[id] = value; }
        /// <summary>
        /// dampTime is ignored and the value is set at once, while Unity moves toward it over
        /// dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { object v; return m_Parameters.TryGetValue(id, out v) && v is float ? (float)v : 0f; }
        public void SetInteger(string name, int value) { m_Parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_Parameters[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { object v; return m_Parameters.TryGetValue(id, out v) && v is int ? (int)v : 0; }
        public void SetLayerWeight(int layerIndex, float weight) { }
        public float GetLayerWeight(int layerIndex) { return 1f; }
        public Transform GetBoneTransform(HumanBodyBones humanBoneId) { return null; }
    }
    public enum HumanBodyBones { Hips = 0, Spine = 7, Chest = 8, Neck = 9, Head = 10, LeftHand = 17, RightHand = 18 }

    public partial class AnimationState : TrackedReference
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        /// <summary>
        /// time is only set by Play and normalizedTime and is never advanced as the clip plays, so
        /// isPlaying measures from the play start instead, while Unity advances it.
        /// </summary>
        public float time { get; set; }
        public float normalizedTime { get { return length <= 0f ? 0f : time / length; } set { time = value * length; } }
        public float speed { get; set; } = 1f;
        public float normalizedSpeed { get; set; } = 1f;
        public float length { get { return clip == null ? 0f : clip.length; } }
        public int layer { get; set; }
        public AnimationBlendMode blendMode { get; set; }
    }
    public partial class TrackedReference { }

    public partial class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        AnimationState m_Playing;
        float m_PlayStart;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public Bounds localBounds { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in m_States) if (s.name == name) return s;
                return null;
            }
        }
        public int GetClipCount() { return m_States.Count; }
        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }
        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            AnimationState s = new AnimationState(); s.clip = clip; s.name = newName; s.wrapMode = clip == null ? WrapMode.Default : clip.wrapMode;
            m_States.Add(s);
        }
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName); }
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame) { AddClip(clip, newName); }
        public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }
        public void RemoveClip(AnimationClip clip) { m_States.RemoveAll(s => s.clip == clip); }

        public bool isPlaying
        {
            get
            {
                if (m_Playing == null) return false;
                WrapMode w = m_Playing.wrapMode == WrapMode.Default ? wrapMode : m_Playing.wrapMode;
                if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
                return (Time.time - m_PlayStart) * m_Playing.speed < m_Playing.length;
            }
        }
        public bool IsPlaying(string name) { return isPlaying && m_Playing.name == name; }

        public bool Play() { return clip != null ? Play(clip.name) : (m_States.Count > 0 && Play(m_States[0].name)); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null && clip != null && clip.name == animation) { AddClip(clip, animation); s = this[animation]; }
            if (s == null) return false;
            m_Playing = s; s.enabled = true; s.time = 0f; m_PlayStart = Time.time;
            return true;
        }
        public bool Play(string animation, PlayMode mode) { return Play(animation); }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
        /// <summary>
        /// Queued and crossfaded plays start at once, dropping the wait and the fade that Unity
        /// applies.
        /// </summary>
        public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
        public AnimationState PlayQueued(string animation, QueueMode queue) { Play(animation); return this[animation]; }
        public AnimationState CrossFadeQueued(string animation) { Play(animation); return this[animation]; }
        public AnimationState CrossFadeQueued(string animation, float fadeLength) { Play(animation); return this[animation]; }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { Play(animation); return this[animation]; }
        public void Blend(string animation) { }
        public void Blend(string animation, float targetWeight) { }
        public void Blend(string animation, float targetWeight, float fadeLength) { }
        public void Stop() { if (m_Playing != null) m_Playing.enabled = false; m_Playing = null; }
        public void Stop(string name) { if (m_Playing != null && m_Playing.name == name) Stop(); }
        public void Rewind() { m_PlayStart = Time.time; }
        public void Rewind(string name) { if (IsPlaying(name)) m_PlayStart = Time.time; }
        public void Sample() { }
        public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States).GetEnumerator(); }
    }

    public partial struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public int tangentMode { get; set; }
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; tangentMode = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; tangentMode = 0; }
    }

    [Serializable]
    public partial class AnimationCurve
    {
        List<Keyframe> m_Keys = new List<Keyframe>();
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { if (keys != null) { m_Keys.AddRange(keys); Sort(); } }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float t = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        void Sort() { m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }
        public Keyframe[] keys { get { return m_Keys.ToArray(); } set { m_Keys = new List<Keyframe>(value ?? new Keyframe[0]); Sort(); } }
        public int length { get { return m_Keys.Count; } }
        public Keyframe this[int index] { get { return m_Keys[index]; } }
        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
        public int AddKey(Keyframe key)
        {
            for (int i = 0; i < m_Keys.Count; i++) if (m_Keys[i].time == key.time) return -1;
            m_Keys.Add(key); Sort();
            return m_Keys.IndexOf(key);
        }
        public int MoveKey(int index, Keyframe key) { m_Keys.RemoveAt(index); return AddKey(key); }
        public void RemoveKey(int index) { m_Keys.RemoveAt(index); }
        public void SmoothTangents(int index, float weight) { }

        /// <summary>Hermite interpolation between the keys around the time (clamped outside them).</summary>
        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            // preWrapMode and postWrapMode are ignored: times outside the keys always clamp, while
            // Unity can loop or ping-pong there.
            if (n == 1 || time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
            for (int i = 0; i < n - 1; i++)
            {
                Keyframe a = m_Keys[i], b = m_Keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0f) return b.value;
                float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
                float m0 = a.outTangent * dt, m1 = b.inTangent * dt;
                if (float.IsInfinity(m0) || float.IsInfinity(m1)) return a.value;
                return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * m1;
            }
            return m_Keys[n - 1].value;
        }
    }
}
