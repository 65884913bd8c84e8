// Stand-in for the Unity engine: Animation, its states, clips and curves (sampled onto Transform and Material).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        // Linear between keys, clamped at both ends.
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }

    public class AnimationClip : Object
    {
        class Binding { public string path, property; public Type type; public AnimationCurve curve; }
        readonly List<Binding> bindings = new List<Binding>();

        public float length
        {
            get
            {
                float last = 0;
                foreach (Binding b in bindings) foreach (Keyframe k in b.curve.keys) last = MathF.Max(last, k.time);
                return last;
            }
        }

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            bindings.Add(new Binding { path = relativePath, type = type, property = propertyName, curve = curve });
        }

        public void SampleAnimation(GameObject go, float time) { Sample(go, time, 1); }

        // Moves each bound property toward the curve's value by the weight.
        internal void Sample(GameObject go, float time, float weight)
        {
            foreach (Binding b in bindings)
            {
                Transform t = b.path == "" ? go.transform : go.transform.Find(b.path);
                if (t == null) continue;
                float v = b.curve.Evaluate(time);
                char axis = b.property[b.property.Length - 1];
                if (b.type == typeof(Transform) && b.property.StartsWith("localPosition."))
                    t.localPosition = Set(t.localPosition, axis, v, weight);
                else if (b.type == typeof(Material) && b.property.StartsWith("_MainTex.offset.") && t.renderer)
                    t.renderer.material.mainTextureOffset = Set(t.renderer.material.mainTextureOffset, axis, v, weight);
            }
        }

        static Vector3 Set(Vector3 p, char axis, float v, float weight)
        {
            if (axis == 'x') p.x += (v - p.x) * weight;
            if (axis == 'y') p.y += (v - p.y) * weight;
            if (axis == 'z') p.z += (v - p.z) * weight;
            return p;
        }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public int layer;
        public WrapMode wrapMode;
        public float weight, time, speed = 1;
        public bool enabled;
        internal float targetWeight, fadeRate = float.MaxValue;

        public float length { get { return clip.length; } }
        public float normalizedTime
        {
            get { return length > 0 ? time / length : 0; }
            set { time = value * length; }
        }

        internal void Fade(float target, float fadeLength)
        {
            targetWeight = target;
            fadeRate = fadeLength > 0 ? 1 / fadeLength : float.MaxValue;
            if (target > 0) enabled = true;
        }

        internal void Stop() { enabled = false; weight = targetWeight = 0; time = 0; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        List<AnimationClip> clips = new List<AnimationClip>();
        List<string> names = new List<string>();
        [NonSerialized] List<AnimationState> stateList;

        List<AnimationState> states
        {
            get
            {
                if (stateList == null)
                {
                    stateList = new List<AnimationState>();
                    for (int i = 0; i < clips.Count; i++) stateList.Add(new AnimationState { name = names[i], clip = clips[i] });
                }
                return stateList;
            }
        }

        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

        public void AddClip(AnimationClip clip, string newName)
        {
            clips.Add(clip);
            names.Add(newName);
            if (stateList != null) stateList.Add(new AnimationState { name = newName, clip = clip });
        }

        AnimationState Named(string name)
        {
            AnimationState s = this[name];
            if (s == null) Debug.LogError("The animation state " + name + " could not be played because it couldn't be found!");
            return s;
        }

        public bool Play() { return clip != null && Play(clip.name); }

        public bool Play(string animation)
        {
            AnimationState s = Named(animation);
            if (s == null) return false;
            foreach (AnimationState other in states) if (other != s && other.layer == s.layer) other.Stop();
            s.enabled = true;
            s.weight = s.targetWeight = 1;
            return true;
        }

        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            AnimationState s = Named(animation);
            if (s == null) return;
            foreach (AnimationState other in states) if (other != s && other.layer == s.layer && other.enabled) other.Fade(0, fadeLength);
            s.Fade(1, fadeLength);
        }

        public void Blend(string animation, float targetWeight = 1, float fadeLength = 0.3f)
        {
            AnimationState s = Named(animation);
            if (s != null) s.Fade(targetWeight, fadeLength);
        }

        public void SyncLayer(int layer) { }

        internal override void OnAwake() { if (playAutomatically) Play(); }

        // One frame: weights fade, times advance and wrap or stop, then the states are sampled, lower layers first.
        internal void Tick(float deltaTime)
        {
            foreach (AnimationState s in states)
            {
                if (!s.enabled) continue;
                float step = s.fadeRate * deltaTime;
                s.weight = s.weight < s.targetWeight ? MathF.Min(s.targetWeight, s.weight + step) : MathF.Max(s.targetWeight, s.weight - step);
                if (s.weight <= 0 && s.targetWeight <= 0) { s.Stop(); continue; }
                s.time += deltaTime * s.speed;
                bool loop = (s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode) == WrapMode.Loop;
                if (s.length <= 0) s.time = 0;
                else if (loop) s.time %= s.length;
                else if (s.time >= s.length) s.Stop();
            }
            List<AnimationState> playing = states.FindAll(s => s.enabled);
            playing.Sort((a, b) => a.layer.CompareTo(b.layer));
            foreach (AnimationState s in playing) s.clip.Sample(gameObject, s.time, s.weight);
        }
    }
}
