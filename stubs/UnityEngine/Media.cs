// Stand-in for Unity's audio and legacy animation: state and timing only, nothing is heard or posed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        float startAt, pausedAt;
        bool playing, paused;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        float Length => clip == null ? 0 : clip.length / Math.Max(Math.Abs(pitch), 1e-3f);
        public bool isPlaying => playing && !paused && clip != null && (loop || Time.time < startAt + Length - 1e-4f);
        public float time { get => playing ? Math.Max(0, (paused ? pausedAt : Time.time) - startAt) : 0; set => startAt = Time.time - value; }
        public void Play() => Play(0);
        public void Play(ulong delay)
        {
            if (paused && playing) { startAt += Time.time - pausedAt; paused = false; return; }
            startAt = Time.time + delay / 44100f; playing = true; paused = false;
        }
        public void Stop() { playing = paused = false; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Time.time; } }
        public void PlayOneShot(AudioClip clip) { }
        internal override void Wake() { if (playOnAwake && enabled && clip != null) Play(); }
        internal override void Copied() { playing = paused = false; }
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AnimationEvent
    {
        public string functionName, stringParameter;
        public float time, floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public SendMessageOptions messageOptions;
        public AnimationState animationState { get; internal set; }
    }

    public sealed class AnimationClip : Object
    {
        internal List<AnimationEvent> eventList = new List<AnimationEvent>();
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public void AddEvent(AnimationEvent evt) => eventList.Add(evt);
        internal override Object CopyAsset() { var c = (AnimationClip)base.CopyAsset(); c.eventList = eventList.ToList(); return c; }
    }

    public sealed class AnimationState
    {
        internal Animation owner;
        internal float fadeTo = 1f, fadeSpeed;
        internal bool stopAfterFade, fresh;
        bool on;
        WrapMode wrap;
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; }
        public int layer { get; set; }
        public bool enabled { get => on; set { if (value && !on) fresh = true; on = value; } }
        public WrapMode wrapMode
        {
            get => wrap != WrapMode.Default ? wrap : clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : owner?.wrapMode ?? WrapMode.Default;
            set => wrap = value;
        }
        public float length => clip?.length ?? 0f;
        public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
        internal AnimationState Copy(Animation a) => new AnimationState
        { owner = a, name = name, clip = clip, speed = speed, layer = layer, wrap = wrap, weight = weight, time = time, on = on, fadeTo = fadeTo };
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        AnimationClip defaultClip;
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public AnimationClip clip
        {
            get => defaultClip;
            set { defaultClip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
        }
        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
        public IEnumerator GetEnumerator() => states.ToList().GetEnumerator();
        public bool isPlaying => states.Any(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled ?? false;

        public void AddClip(AnimationClip clip, string newName)
        {
            var s = this[newName];
            if (s == null) states.Add(s = new AnimationState { owner = this, name = newName });
            s.clip = clip;
        }

        public bool Play() => Play(PlayMode.StopSameLayer);
        public bool Play(PlayMode mode) => defaultClip != null && Play(defaultClip.name, mode);
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        public bool Play(string animation, PlayMode mode)
        {
            var s = this[animation];
            if (s == null) { Debug.LogWarning($"The animation state {animation} could not be played because it couldn't be found!"); return false; }
            foreach (var o in states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) StopState(o);
            s.enabled = true; s.weight = 1f; s.fadeTo = 1f; s.fadeSpeed = 0; s.stopAfterFade = false;
            return true;
        }
        public void CrossFade(string animation) => CrossFade(animation, 0.3f, PlayMode.StopSameLayer);
        public void CrossFade(string animation, float fadeLength) => CrossFade(animation, fadeLength, PlayMode.StopSameLayer);
        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            var s = this[animation];
            if (s == null) return;
            foreach (var o in states)
                if (o != s && o.enabled && (mode == PlayMode.StopAll || o.layer == s.layer)) Fade(o, 0f, fadeLength, true);
            if (!s.enabled) { s.enabled = true; s.weight = 0f; }
            Fade(s, 1f, fadeLength, false);
        }
        public void Blend(string animation) => Blend(animation, 1f, 0.3f);
        public void Blend(string animation, float targetWeight) => Blend(animation, targetWeight, 0.3f);
        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            var s = this[animation];
            if (s == null) return;
            if (!s.enabled) { s.enabled = true; s.weight = 0f; }
            Fade(s, targetWeight, fadeLength, false);
        }
        static void Fade(AnimationState s, float to, float length, bool stop)
        {
            s.fadeTo = to; s.stopAfterFade = stop;
            if (length <= 0) { s.weight = to; s.fadeSpeed = 0; if (stop && to <= 0) StopState(s); }
            else s.fadeSpeed = Math.Abs(to - s.weight) / length;
        }
        static void StopState(AnimationState s) { s.enabled = false; s.time = 0; s.weight = 0; s.fadeSpeed = 0; s.stopAfterFade = false; }
        public void Stop() { foreach (var s in states) StopState(s); }
        public void Stop(string name) { var s = this[name]; if (s != null) StopState(s); }

        internal override void Wake() { if (playAutomatically && enabled && defaultClip != null) Play(); }
        internal override void Copied() => states = states.Select(s => s.Copy(this)).ToList();

        internal void Tick(float dt)
        {
            foreach (var s in states.ToList())
            {
                if (!s.enabled) continue;
                if (s.fadeSpeed > 0)
                {
                    s.weight = Mathf.MoveTowards(s.weight, s.fadeTo, s.fadeSpeed * dt);
                    if (s.weight == s.fadeTo) { s.fadeSpeed = 0; if (s.stopAfterFade && s.fadeTo <= 0) { StopState(s); continue; } }
                }
                float prev = s.time, len = s.length;
                bool first = s.fresh; s.fresh = false;
                s.time += dt * s.speed;
                var mode = s.wrapMode;
                bool loops = mode == WrapMode.Loop || mode == WrapMode.PingPong;
                if (s.clip != null && len > 0)
                    foreach (var e in s.clip.eventList.ToList())
                    {
                        if (loops)
                        {
                            for (int k = (int)Math.Floor(prev / len); k <= (int)Math.Floor(s.time / len); k++)
                            {
                                float at = k * len + e.time;
                                if ((at > prev || (first && at == prev)) && at <= s.time) Fire(e, s);
                            }
                        }
                        else if ((e.time > prev || (first && e.time == prev)) && e.time <= s.time) Fire(e, s);
                        if (destroyed || !s.enabled) break;
                    }
                if (!loops && s.time >= len && s.enabled)
                {
                    if (mode == WrapMode.ClampForever) s.time = len;
                    else StopState(s);
                }
            }
        }

        void Fire(AnimationEvent e, AnimationState s)
        {
            e.animationState = s;
            bool any = false;
            foreach (var m in gameObject.GetComponents<MonoBehaviour>())
            {
                var mi = Engine.Method(m.GetType(), e.functionName);
                if (mi == null) continue;
                var ps = mi.GetParameters();
                object arg = null;
                if (ps.Length == 1)
                {
                    var t = ps[0].ParameterType;
                    arg = t == typeof(AnimationEvent) ? e : t == typeof(float) ? e.floatParameter : t == typeof(int) ? (object)e.intParameter
                        : t == typeof(string) ? e.stringParameter : (object)e.objectReferenceParameter;
                }
                any = true;
                Engine.Call(m, e.functionName, arg, ps.Length == 1);
            }
            if (!any && e.messageOptions == SendMessageOptions.RequireReceiver)
                Debug.LogError($"AnimationEvent '{e.functionName}' has no receiver! Are you missing a component?");
        }
    }
}
