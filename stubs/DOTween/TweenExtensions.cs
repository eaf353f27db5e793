// Stand-in for DOTween (DG.Tweening): the chained settings and the controls on tweens (each setting returns the tween it is called on).
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.m_Ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null && !t.m_Started) t.m_Delay = Mathf.Max(0f, delay); return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t != null && !t.m_Started) { t.m_Loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops); t.m_LoopType = loopType; }
            return t;
        }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.m_IsIndependentUpdate = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { if (t != null) t.m_AutoKill = autoKillOnCompletion; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { if (t != null && !t.m_Started) t.m_IsRelative = isRelative; return t; }
        public static T SetId<T>(this T t, object objectId) where T : Tween
        {
            if (t != null) { t.id = objectId; if (objectId is string s) t.stringId = s; }
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.m_OnStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.m_OnUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.m_OnComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.m_OnKill = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { if (t != null && t.active && !t.IsSequenced) t.m_Playing = !t.m_Complete; return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t != null && t.active && !t.IsSequenced) t.m_Playing = false; return t; }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.IsSequenced) return; // nested tweens live and die with their sequence
            t.DoKill(complete);
        }

        // withCallbacks: whether the callbacks inside a sequence run while it jumps to its end (its own OnComplete always runs).
        public static void Complete(this Tween t, bool withCallbacks = false)
        {
            if (t == null || !t.active || t.IsSequenced) return;
            t.DoComplete(withCallbacks);
        }

        public static void Rewind(this Tween t)
        {
            if (t == null || !t.active || t.IsSequenced) return;
            t.DoRewind();
        }

        /// <summary>
        /// The library's Restart also takes optional includeDelay and changeDelayTo arguments; this
        /// one takes none.
        /// </summary>
        public static void Restart(this Tween t)
        {
            if (t == null || !t.active || t.IsSequenced) return;
            t.DoRewind();
            t.m_Playing = true;
        }

        public static bool IsActive(this Tween t) { return t != null && t.active; }
        public static bool IsPlaying(this Tween t) { return t != null && t.active && (t.IsSequenced ? t.m_Parent.IsPlaying() && !t.m_Complete : t.m_Playing && !t.m_Complete); }
        public static bool IsComplete(this Tween t) { return t != null && t.active && t.m_Complete; }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            return includeLoops ? (t.m_Loops < 0 ? float.PositiveInfinity : t.m_Duration * System.Math.Max(1, t.m_Loops)) : t.m_Duration;
        }

        // Yield it in a coroutine: waits until the tween completes or is killed.
        public static CustomYieldInstruction WaitForCompletion(this Tween t) { return new WaitWhile(() => t != null && t.active && !t.m_Complete); }
    }
}
