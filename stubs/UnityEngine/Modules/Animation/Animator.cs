// Stand-in for Unity: UnityEngine.Animator. Nothing is posed; what scripts compute with is real:
// parameters (float/int/bool/trigger) are kept; Play/CrossFade/CrossFadeInFixedTime make the named state
// current (layer by layer) and its time runs with the frames at Animator.speed; the state's clip (from the
// controller: RuntimeAnimatorController.SetStateClip, or a clip named like the state) gives length,
// GetCurrentAnimatorClipInfo and fires its AnimationEvents to the GameObject's scripts, as Unity does.
// GetBoneTransform finds a child named after the bone (e.g. "mixamorig:Head"), or null.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        enum ParamType { Float, Int, Bool, Trigger }

        sealed class Param
        {
            public ParamType type;
            public float f;
            public int i;
            public bool b;
        }

        sealed class LayerState
        {
            public int hash;            // short name hash; 0 = no state yet
            public string name;
            public AnimationClip clip;
            public float time;          // seconds in the state
            public bool fresh;          // nothing advanced since the state began
            public float weight;
        }

        const string BaseLayerName = "Base Layer";

        readonly Dictionary<int, Param> m_Params = new Dictionary<int, Param>();
        readonly List<LayerState> m_Layers = new List<LayerState>();
        readonly Dictionary<HumanBodyBones, Transform> m_Bones = new Dictionary<HumanBodyBones, Transform>();
        RuntimeAnimatorController m_Controller;

        internal Animator() { }

        // ---- hashing ----

        static readonly uint[] s_Crc = MakeCrcTable();

        static uint[] MakeCrcTable()
        {
            uint[] t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }

        /// <summary>The id of a parameter or state name (CRC-32 of its UTF-8 bytes).</summary>
        public static int StringToHash(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            uint c = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name)) c = s_Crc[(c ^ b) & 0xFF] ^ (c >> 8);
            return (int)(c ^ 0xFFFFFFFFu);
        }

        // ---- settings ----

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public Avatar avatar { get; set; }
        public bool fireEvents { get; set; } = true;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                if (ReferenceEquals(m_Controller, value)) return;
                m_Controller = value;
                m_Layers.Clear();
            }
        }

        public Quaternion rootRotation { get { return transform.rotation; } set { transform.rotation = value; } }

        // ---- parameters ----

        Param GetParam(int id, ParamType type)
        {
            if (!m_Params.TryGetValue(id, out Param p))
            {
                p = new Param { type = type };
                m_Params[id] = p;
            }
            return p;
        }
        public void SetFloat(int id, float value) { Param p = GetParam(id, ParamType.Float); p.f = value; p.i = (int)value; }

        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            Param p = GetParam(id, ParamType.Float);
            float k = dampTime <= 0f ? 1f : Mathf.Clamp01(deltaTime / dampTime);
            p.f = p.f + (value - p.f) * k;
        }

        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return m_Params.TryGetValue(id, out Param p) ? (p.type == ParamType.Float ? p.f : p.i) : 0f; }
        public void SetInteger(int id, int value) { Param p = GetParam(id, ParamType.Int); p.i = value; p.f = value; }
        public int GetInteger(int id) { return m_Params.TryGetValue(id, out Param p) ? (p.type == ParamType.Float ? (int)p.f : p.i) : 0; }
        public void SetBool(int id, bool value) { GetParam(id, ParamType.Bool).b = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return m_Params.TryGetValue(id, out Param p) && p.b; }
        /// <summary>
        /// Unity clears a trigger when a transition consumes it; with no transitions here, a
        /// trigger stays true until ResetTrigger is called.
        /// </summary>
        public void SetTrigger(int id) { GetParam(id, ParamType.Trigger).b = true; }
        public void ResetTrigger(int id) { if (m_Params.TryGetValue(id, out Param p)) p.b = false; }

        LayerState Layer(int layer)
        {
            // Unity reads layer -1 in Play and CrossFade as whichever layer holds the state, and
            // it reports an invalid index for layers the controller lacks; here -1 always means
            // the base layer, and any higher index grows the list with a fresh, empty layer of
            // weight 0.
            if (layer < 0) layer = 0;
            while (m_Layers.Count <= layer) m_Layers.Add(new LayerState { weight = m_Layers.Count == 0 ? 1f : 0f, fresh = true });
            return m_Layers[layer];
        }

        /// <summary>
        /// Unity returns the names of the controller's layers; here every layer except the base one
        /// is named by its index, so index 2 gives "Layer 2".
        /// </summary>
        public string GetLayerName(int layerIndex) { return layerIndex == 0 ? BaseLayerName : "Layer " + layerIndex; }

        // ---- states ----

        static string ShortName(string stateName)
        {
            if (stateName == null) return null;
            int dot = stateName.LastIndexOf('.');
            return dot >= 0 ? stateName.Substring(dot + 1) : stateName;
        }

        void EnterState(string stateName, int hash, int layer, float startSeconds)
        {
            LayerState ls = Layer(layer);
            string shortName = stateName != null ? ShortName(stateName) : m_Controller?.StateNameOf(hash);
            int shortHash = shortName != null ? StringToHash(shortName) : hash;
            ls.hash = shortHash;
            ls.name = shortName;
            ls.clip = m_Controller != null ? m_Controller.ClipOfState(shortName, shortHash) : null;
            ls.time = Mathf.Max(0f, startSeconds);
            ls.fresh = true;
        }

        float StateLength(LayerState ls) { return ls.clip != null && ls.clip.length > 0f ? ls.clip.length : 1f; }

        void PlayState(string stateName, int hash, int layer, float normalizedTime)
        {
            LayerState ls = Layer(layer);
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (ls.hash == hash && ls.hash != 0) return;   // already playing: keeps going
                normalizedTime = 0f;
            }
            EnterState(stateName, hash, layer, 0f);
            ls.time = normalizedTime * StateLength(ls);
        }

        void CrossFadeNormalized(string stateName, int hash, int layer, float normalizedTimeOffset)
        {
            EnterState(stateName, hash, layer, 0f);
            LayerState ls = Layer(layer);
            if (!float.IsNegativeInfinity(normalizedTimeOffset)) ls.time = normalizedTimeOffset * StateLength(ls);
        }

        /// <summary>The transition is instant here; the state starts at fixedTimeOffset seconds.</summary>
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f, float normalizedTransitionTime = 0f)
        {
            EnterState(stateName, StringToHash(ShortName(stateName)), layer, fixedTimeOffset);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            LayerState ls = Layer(layerIndex);
            float len = StateLength(ls);
            bool loop = ls.clip != null && ls.clip.isLooping;
            string layerName = GetLayerName(layerIndex);
            return new AnimatorStateInfo
            {
                m_Name = ls.hash,
                m_Path = ls.name != null ? StringToHash(layerName + "." + ls.name) : 0,
                m_FullPath = ls.name != null ? StringToHash(layerName + "." + ls.name) : 0,
                m_Length = len,
                m_NormalizedTime = len > 0f ? ls.time / len : 0f,
                m_Speed = 1f,
                m_Loop = loop,
            };
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            LayerState ls = Layer(layerIndex);
            if (ls.clip == null) return new AnimatorClipInfo[0];
            return new[] { new AnimatorClipInfo { m_Clip = ls.clip, m_Weight = 1f } };
        }

        // ---- bones ----

        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            if (humanBoneId < 0 || humanBoneId >= HumanBodyBones.LastBone) throw new IndexOutOfRangeException("humanBoneId must be between 0 and LastBone");
            if (m_Bones.TryGetValue(humanBoneId, out Transform t) && t != null) return t;
            t = FindBone(humanBoneId.ToString());
            if (t != null) m_Bones[humanBoneId] = t;
            return t;
        }

        static string Norm(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s) if (char.IsLetterOrDigit(c)) sb.Append(char.ToLowerInvariant(c));
            return sb.ToString();
        }

        /// <summary>
        /// Unity resolves bones through the humanoid Avatar; this stub ignores avatar and searches
        /// all descendants breadth-first. It compares names lowercased with only letters and digits
        /// kept, so "mixamorig:Head" becomes "mixamorighead". An exact match at any depth wins;
        /// failing that, the first name in search order that ends with the bone name is returned,
        /// so this one matches Head.
        /// </summary>
        Transform FindBone(string boneName)
        {
            string want = Norm(boneName);
            Transform suffix = null;
            Queue<Transform> q = new Queue<Transform>();
            q.Enqueue(transform);
            while (q.Count > 0)
            {
                Transform x = q.Dequeue();
                if (x != transform)
                {
                    string n = Norm(x.name);
                    if (n == want) return x;
                    if (suffix == null && n.EndsWith(want, StringComparison.Ordinal)) suffix = x;
                }
                for (int i = 0; i < x.childCount; i++) q.Enqueue(x.GetChild(i));
            }
            return suffix;
        }

        // ---- frames ----

        /// <summary>Advances the states by deltaTime (scaled by speed) and fires the clips' events.</summary>
        public void Update(float deltaTime)
        {
            Advance(deltaTime * speed);
        }

        // Called by the engine stand-in once a frame while enabled.
        void Update()
        {
            if (updateMode == AnimatorUpdateMode.AnimatePhysics) return;
            float dt = updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            Advance(dt * speed);
        }

        void FixedUpdate()
        {
            if (updateMode != AnimatorUpdateMode.AnimatePhysics) return;
            Advance(Time.fixedDeltaTime * speed);
        }

        void Advance(float dt)
        {
            List<(AnimationEvent, LayerState, int)> fire = null;
            for (int li = 0; li < m_Layers.Count; li++)
            {
                LayerState ls = m_Layers[li];
                if (ls.hash == 0) continue;
                float prev = ls.time;
                bool first = ls.fresh;
                ls.fresh = false;
                ls.time = prev + dt;
                AnimationClip clip = ls.clip;
                if (!fireEvents || clip == null || dt <= 0f) continue;
                List<AnimationEvent> evs = clip.EventList;
                if (evs.Count == 0) continue;
                float len = clip.length;
                if (clip.isLooping && len > 0f)
                {
                    int k0 = (int)Math.Floor(prev / len), k1 = (int)Math.Floor(ls.time / len);
                    for (int k = k0; k <= k1; k++)
                        foreach (AnimationEvent e in evs)
                        {
                            float at = e.time + k * len;
                            if ((first && k == k0 ? at >= prev : at > prev) && at <= ls.time) (fire ??= new List<(AnimationEvent, LayerState, int)>()).Add((e, ls, li));
                        }
                }
                else
                {
                    foreach (AnimationEvent e in evs)
                    {
                        float at = Mathf.Min(e.time, len > 0f ? len : e.time);
                        if ((first ? at >= prev : at > prev) && at <= ls.time) (fire ??= new List<(AnimationEvent, LayerState, int)>()).Add((e, ls, li));
                    }
                }
            }
            if (fire == null) return;
            foreach (var (e, ls, li) in fire)
            {
                if (m_Destroyed || gameObject == null) return;
                AnimationEvent sent = e.Copy();
                sent.isFiredByAnimator = true;
                sent.animatorStateInfo = GetCurrentAnimatorStateInfo(li);
                sent.animatorClipInfo = new AnimatorClipInfo { m_Clip = ls.clip, m_Weight = 1f };
                SendAnimationEvent(gameObject, sent);
            }
        }

        /// <summary>Calls functionName on the GameObject's scripts with the argument its signature asks for.</summary>
        internal static void SendAnimationEvent(GameObject go, AnimationEvent e)
        {
            bool received = false;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                foreach (MethodInfo m in Messages.FindAll(mb.GetType(), e.functionName))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    object[] args;
                    if (ps.Length == 0) args = null;
                    else if (ps.Length > 1) continue;
                    else
                    {
                        Type pt = ps[0].ParameterType;
                        if (pt == typeof(AnimationEvent)) args = new object[] { e };
                        else if (pt == typeof(float)) args = new object[] { e.floatParameter };
                        else if (pt == typeof(int)) args = new object[] { e.intParameter };
                        else if (pt == typeof(string)) args = new object[] { e.stringParameter };
                        else if (pt.IsEnum) args = new object[] { Enum.ToObject(pt, e.intParameter) };
                        else if (typeof(Object).IsAssignableFrom(pt)) args = new object[] { e.objectReferenceParameter };
                        else continue;
                    }
                    received = true;
                    Messages.Invoke(m, mb, args);
                    break;
                }
            }
            if (!received && e.messageOptions == SendMessageOptions.RequireReceiver)
                Debug.LogError("'" + go.name + "' AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
        }
    }
}
