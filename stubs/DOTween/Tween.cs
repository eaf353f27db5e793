// Stand-in for DOTween (DG.Tweening): tweens and sequences advanced each frame by a hidden driver component;
// they interpolate the real target values, run their callbacks, loop, and are killed on completion (autoKill).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        public string stringId;
        public object id;
        public float timeScale = 1f;

        internal float m_Duration;
        internal float m_Delay;
        internal int m_Loops = 1;
        internal LoopType m_LoopType = LoopType.Restart;
        internal Ease m_Ease;
        internal bool m_IsRelative;
        internal bool m_IsIndependentUpdate;
        internal bool m_AutoKill = true;
        internal object m_Target;
        internal Sequence m_Parent;

        internal TweenCallback m_OnStart, m_OnUpdate, m_OnComplete, m_OnKill;

        internal bool m_Playing = true;
        internal bool m_Started;
        internal bool m_Complete;
        internal float m_Elapsed;          // time since activation, delay included
        internal int m_Pass = -1;

        public bool active { get; internal set; } = true;
        public bool isRelative => m_IsRelative;
        public object target => m_Target;

        internal Tween(Ease defaultEase) { m_Ease = defaultEase; }

        internal bool IsSequenced => m_Parent != null;

        internal float FullDuration => m_Loops < 0 ? float.PositiveInfinity : m_Duration * Math.Max(1, m_Loops);
        internal float Span => m_Delay + FullDuration;

        internal abstract void Startup();
        internal abstract void ApplyPass(int pass, float localTime);
        internal abstract void ResetToStart();

        // Target objects destroyed by Unity stop their tweens (DOTween's safe mode).
        internal bool TargetGone => m_Target is UnityEngine.Object o && o == null;

        internal void GotoElapsed(float t)
        {
            if (!active) return;
            if (TargetGone) { DoKill(false); return; }
            if (m_Complete && t >= Span) return;
            if (t < m_Delay) return;
            float inner = t - m_Delay;
            if (!m_Started)
            {
                m_Started = true;
                Startup();
                Fire(m_OnStart);
                if (!active) return;
            }
            float full = FullDuration;
            bool done = inner >= full;
            int pass;
            float local;
            if (done)
            {
                pass = Math.Max(1, m_Loops) - 1;
                local = m_Duration;
            }
            else if (m_Duration <= 0f)
            {
                pass = 0; local = 0f;
            }
            else
            {
                pass = (int)(inner / m_Duration);
                local = inner - pass * m_Duration;
            }
            ApplyPass(pass, local);
            if (!active) return;
            Fire(m_OnUpdate);
            if (done && !m_Complete)
            {
                m_Complete = true;
                Fire(m_OnComplete);
                if (m_AutoKill && !IsSequenced && active) DoKill(false);
            }
        }

        internal void Advance(float dt)
        {
            if (!active || !m_Playing || IsSequenced) return;
            m_Elapsed += dt * timeScale;
            GotoElapsed(m_Elapsed);
            if (active && m_Complete) m_Playing = false;
        }

        internal void DoKill(bool complete)
        {
            if (!active) return;
            if (complete) DoComplete();
            if (!active) return;
            active = false;
            m_Playing = false;
            KillChildren();
            TweenManager.Remove(this);
            m_OnKill?.Invoke();
        }

        internal virtual void KillChildren() { }

        // Callbacks of tweens nested in a sequence are skipped while a sequence completes without callbacks.
        internal void Fire(TweenCallback cb)
        {
            if (cb != null && !(IsSequenced && TweenManager.s_MuteNested > 0)) cb();
        }

        internal void DoComplete(bool withCallbacks = true)
        {
            if (!active) return;
            if (!withCallbacks) TweenManager.s_MuteNested++;
            try { CompleteNow(); }
            finally { if (!withCallbacks) TweenManager.s_MuteNested--; }
        }

        private void CompleteNow()
        {
            if (m_Loops < 0)
            {
                // an endless tween completes at the end of its current loop
                int oldLoops = m_Loops;
                m_Loops = Math.Max(1, m_Pass + 1);
                m_Elapsed = Span;
                GotoElapsed(m_Elapsed);
                if (active) m_Loops = oldLoops;
                return;
            }
            m_Elapsed = Span;
            GotoElapsed(m_Elapsed);
        }

        internal void DoRewind()
        {
            m_Playing = false;
            if (m_Started) ResetToStart();
            m_Elapsed = 0f;
            m_Pass = -1;
            m_Complete = false;
        }

    }

    public abstract class Tweener : Tween
    {
        internal Tweener() : base(Ease.OutQuad) { }

        internal abstract void Apply(float t);

        internal override void ApplyPass(int pass, float localTime)
        {
            m_Pass = pass;
            float p = m_Duration > 0f ? Mathf.Clamp01(localTime / m_Duration) : 1f;
            // Incremental loops behave like Restart in this stub, unlike DOTween, where each new
            // loop shifts the start and end values on by the full change.
            if (m_LoopType == LoopType.Yoyo && (pass & 1) == 1) p = 1f - p;
            Apply(EaseManager.Evaluate(m_Ease, p));
        }

        internal override void ResetToStart()
        {
            m_Complete = false;
            m_Pass = -1;
            if (m_Started && active) Apply(0f);
        }
    }

    // A tweener over one value of type T through a getter and a setter.
    public class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> m_Getter;
        private readonly DOSetter<T> m_Setter;
        private readonly Func<T, T, float, T> m_Lerp;
        private readonly Func<T, T, T> m_Add;
        internal T endValue;
        internal T startValue;
        private T m_To;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            m_Getter = getter;
            m_Setter = setter;
            m_Lerp = lerp;
            m_Add = add;
            this.endValue = endValue;
            m_Duration = Math.Max(0f, duration);
        }

        internal override void Startup()
        {
            startValue = m_Getter();
            m_To = m_IsRelative && m_Add != null ? m_Add(startValue, endValue) : endValue;
        }

        internal override void Apply(float t) { m_Setter(m_Lerp(startValue, m_To, t)); }
    }

    // A shake around the start value: offsets that fade out over the duration and end on the start value.
    internal class ShakeTweener : Tweener
    {
        private readonly DOGetter<Vector3> m_Getter;
        private readonly DOSetter<Vector3> m_Setter;
        private readonly float m_Strength;
        private readonly int m_Vibrato;
        private readonly bool m_FadeOut;
        private Vector3 m_Start;

        internal ShakeTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, float strength, int vibrato, bool fadeOut)
        {
            m_Getter = getter; m_Setter = setter;
            m_Duration = Math.Max(0f, duration);
            m_Strength = strength; m_Vibrato = Math.Max(1, vibrato); m_FadeOut = fadeOut;
            m_Ease = Ease.Linear;
        }

        internal override void Startup() { m_Start = m_Getter(); }

        internal override void Apply(float t)
        {
            if (t <= 0f || t >= 1f) { m_Setter(m_Start); return; }
            int shakes = Math.Max(1, (int)(m_Vibrato * m_Duration));
            int k = (int)(t * shakes);
            // The shake here is deterministic and stays in the XY plane, unlike DOTween, which
            // picks randomized directions for each shake.
            float angle = k * 2.39996323f; // golden angle: spreads successive directions
            float amount = m_Strength * (m_FadeOut ? 1f - t : 1f);
            m_Setter(m_Start + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * amount);
        }
    }

    public sealed class Sequence : Tween
    {
        private class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private readonly List<Item> m_Items = new List<Item>();
        private float m_LastInsertTime;

        internal Sequence() : base(Ease.Linear) { }

        private void AddChild(Tween t, float at)
        {
            if (t == null || t.m_Parent != null || t == this) return;
            TweenManager.Remove(t);
            t.m_Parent = this;
            t.m_Playing = true;
            t.m_Elapsed = 0f;
            m_Items.Add(new Item { start = at, tween = t });
            m_Items.Sort((a, b) => a.start.CompareTo(b.start));
            m_LastInsertTime = at;
            m_Duration = Math.Max(m_Duration, at + (float.IsInfinity(t.Span) ? 0f : t.Span));
        }

        public Sequence Append(Tween t) { AddChild(t, m_Duration); return this; }
        public Sequence Join(Tween t) { AddChild(t, m_LastInsertTime); return this; }
        public Sequence Insert(float atPosition, Tween t) { AddChild(t, Math.Max(0f, atPosition)); return this; }

        public Sequence Prepend(Tween t)
        {
            if (t == null || t.m_Parent != null) return this;
            float shift = t.Span;
            foreach (var it in m_Items) it.start += shift;
            m_Duration += shift;
            AddChild(t, 0f);
            return this;
        }

        public Sequence AppendInterval(float interval) { m_Duration += Math.Max(0f, interval); return this; }

        public Sequence AppendCallback(TweenCallback callback) { return InsertCallback(m_Duration, callback); }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            m_Items.Add(new Item { start = atPosition, callback = callback });
            m_Items.Sort((a, b) => a.start.CompareTo(b.start));
            m_Duration = Math.Max(m_Duration, atPosition);
            return this;
        }

        internal override void Startup() { }

        private void RunItems(float time)
        {
            foreach (var it in m_Items.ToArray())
            {
                if (!active) return;
                if (time < it.start) break;
                if (it.callback != null)
                {
                    if (!it.fired) { it.fired = true; if (TweenManager.s_MuteNested == 0) it.callback(); }
                }
                else if (it.tween.active)
                {
                    it.tween.GotoElapsed(Math.Min(time - it.start, it.tween.Span));
                }
            }
        }

        internal override void ApplyPass(int pass, float localTime)
        {
            if (m_Pass >= 0 && pass != m_Pass)
            {
                RunItems(m_Duration);
                if (!active) return;
                ResetItems();
            }
            m_Pass = pass;
            float p = m_Duration > 0f ? Mathf.Clamp01(localTime / m_Duration) : 1f;
            if (m_LoopType == LoopType.Yoyo && (pass & 1) == 1) p = 1f - p;
            float eased = m_Ease == Ease.Linear ? p : Mathf.Clamp01(EaseManager.Evaluate(m_Ease, p));
            RunItems(localTime >= m_Duration ? m_Duration : eased * m_Duration);
        }

        private void ResetItems()
        {
            for (int i = m_Items.Count - 1; i >= 0; i--)
            {
                var it = m_Items[i];
                it.fired = false;
                if (it.tween != null) { it.tween.ResetToStart(); it.tween.m_Complete = false; }
            }
        }

        internal override void ResetToStart()
        {
            m_Complete = false;
            ResetItems();
            m_Pass = -1;
        }

        internal override void KillChildren()
        {
            foreach (var it in m_Items)
                if (it.tween != null && it.tween.active) it.tween.DoKill(false);
        }
    }

    // Runs every live root tween once a frame.
    internal static class TweenManager
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();
        private static DOTweenDriver s_Driver;
        internal static int s_MuteNested;

        internal static void Add(Tween t)
        {
            EnsureDriver();
            s_Tweens.Add(t);
        }

        internal static void Remove(Tween t) { s_Tweens.Remove(t); }

        internal static List<Tween> All => s_Tweens;

        private static void EnsureDriver()
        {
            if (s_Driver != null) return;
            var go = new GameObject("[DOTween]");
            s_Driver = go.AddComponent<DOTweenDriver>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in s_Tweens.ToArray())
                if (t.active) t.Advance(t.m_IsIndependentUpdate ? unscaledDeltaTime : deltaTime);
        }
    }

    internal sealed class DOTweenDriver : MonoBehaviour
    {
        private void Update() { TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime); }
    }

    public static class DOTween
    {
        internal static T Register<T>(T t, object target = null) where T : Tween
        {
            t.m_Target = target;
            TweenManager.Add(t);
            return t;
        }

        public static Sequence Sequence() { return Register(new Sequence()); }

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Register(new TweenerCore<float>(getter, setter, endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b));
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (var t in TweenManager.All.ToArray())
                if (t.active) { t.DoKill(complete); n++; }
            return n;
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence();
            s.AppendInterval(delay).AppendCallback(callback);
            s.m_IsIndependentUpdate = ignoreTimeScale;
            return s;
        }
    }
}
