// Stand-in for DOTween (DG.Tweening): the Transform / RectTransform / UI shortcuts that make tweens on real component values.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    internal static class Make
    {
        internal static TweenerCore<float> Float(object target, DOGetter<float> g, DOSetter<float> s, float end, float d)
            => DOTween.Register(new TweenerCore<float>(g, s, end, d, Mathf.LerpUnclamped, (a, b) => a + b), target);
        internal static TweenerCore<Vector2> V2(object target, DOGetter<Vector2> g, DOSetter<Vector2> s, Vector2 end, float d)
            => DOTween.Register(new TweenerCore<Vector2>(g, s, end, d, (a, b, t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t), (a, b) => new Vector2(a.x + b.x, a.y + b.y)), target);
        internal static TweenerCore<Vector3> V3(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float d)
            => DOTween.Register(new TweenerCore<Vector3>(g, s, end, d, Vector3.LerpUnclamped, (a, b) => a + b), target);
        internal static TweenerCore<Color> Col(object target, DOGetter<Color> g, DOSetter<Color> s, Color end, float d)
            => DOTween.Register(new TweenerCore<Color>(g, s, end, d, Color.LerpUnclamped, (a, b) => a + b), target);
        internal static TweenerCore<Quaternion> Rot(object target, DOGetter<Quaternion> g, DOSetter<Quaternion> s, Quaternion end, float d)
            => DOTween.Register(new TweenerCore<Quaternion>(g, s, end, d, Quaternion.SlerpUnclamped, (a, b) => a * b), target);

        // Euler tweens: Fast goes the shortest way between the two rotations, the other modes turn through the euler values.
        internal static TweenerCore<Vector3> Euler(object target, DOGetter<Quaternion> g, DOSetter<Quaternion> s, Vector3 end, float d, RotateMode mode)
        {
            Vector3 Lerp(Vector3 a, Vector3 b, float t) => mode == RotateMode.Fast
                ? Quaternion.SlerpUnclamped(Quaternion.Euler(a), Quaternion.Euler(b), t).eulerAngles
                : Vector3.LerpUnclamped(a, b, t);
            var tw = new TweenerCore<Vector3>(() => g().eulerAngles, v => s(Quaternion.Euler(v)), end, d, Lerp, (a, b) => a + b);
            // Both axis-add modes only make the euler end value relative in this stub, unlike
            // DOTween, which adds the turn around the world or the local axes respectively.
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) tw.m_IsRelative = true;
            return DOTween.Register(tw, target);
        }

        // Blendable tweens add the change since their last step, so several can act on one value at once.
        internal static TweenerCore<Vector3> BlendBy(object target, Vector3 by, float d, DOSetter<Vector3> addDelta)
        {
            Vector3 applied = Vector3.zero;
            return DOTween.Register(new TweenerCore<Vector3>(() => applied, v => { addDelta(v - applied); applied = v; }, by, d, Vector3.LerpUnclamped, (a, b) => a + b), target);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored here and on every shortcut below that takes it, unlike
        /// DOTween, which rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static TweenerCore<Vector3> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Make.V3(target, () => target.position, v => target.position = v, endValue, duration);

        public static TweenerCore<Vector3> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Make.V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static TweenerCore<float> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Make.Float(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);

        public static TweenerCore<float> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Make.Float(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);

        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration)
            => Make.V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<float> DOScaleX(this Transform target, float endValue, float duration)
            => Make.Float(target, () => target.localScale.x, x => { var s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration);

        public static TweenerCore<Vector3> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Make.Euler(target, () => target.rotation, q => target.rotation = q, endValue, duration, mode);

        public static TweenerCore<Vector3> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Make.Euler(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, mode);

        public static TweenerCore<Quaternion> DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
            => Make.Rot(target, () => target.rotation, q => target.rotation = q, endValue, duration);

        /// <summary>
        /// Randomness and snapping are ignored in this stub, unlike DOTween, where randomness
        /// widens the spread of shake directions and snapping rounds positions to whole numbers.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
            => DOTween.Register(new ShakeTweener(() => target.localPosition, v => target.localPosition = v, duration, strength, vibrato, fadeOut), target);

        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
            => Make.BlendBy(target, byValue, duration, delta => target.localPosition += delta);

        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
            => Make.BlendBy(target, byValue, duration, delta => target.localRotation = target.localRotation * Quaternion.Euler(delta));

        // Kills every tween made on this component; returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            int n = 0;
            foreach (var t in TweenManager.All.ToArray())
                if (t.active && ReferenceEquals(t.m_Target, target)) { t.DoKill(complete); n++; }
            return n;
        }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<float> DOFade(this CanvasGroup target, float endValue, float duration)
            => Make.Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);

        public static TweenerCore<float> DOFade(this Graphic target, float endValue, float duration)
            => Make.Float(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);

        public static TweenerCore<Color> DOColor(this Graphic target, Color endValue, float duration)
            => Make.Col(target, () => target.color, c => target.color = c, endValue, duration);

        public static TweenerCore<float> DOFillAmount(this Image target, float endValue, float duration)
            => Make.Float(target, () => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration);

        public static TweenerCore<Vector2> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => Make.V2(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);

        public static TweenerCore<float> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
            => Make.Float(target, () => target.anchoredPosition.y, y => { var p = target.anchoredPosition; p.y = y; target.anchoredPosition = p; }, endValue, duration);
    }

    // DOTween Pro's animation component: makes a fade of the object's graphic (or canvas group) from its settings.
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1f;
        public float delay;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public Ease easeType = Ease.OutQuad;
        public float endValueFloat;
        public Tween tween;

        /// <summary>
        /// Only a fade of a Graphic or CanvasGroup toward endValueFloat is built in this stub, and
        /// without either component no tween is made, unlike DOTween Pro, whose component builds
        /// the kind of tween its animation type selects, such as moves, rotations, scales or
        /// colors.
        /// </summary>
        public void CreateTween(bool regenerateIfExists = false, bool andPlay = true)
        {
            if (tween != null && tween.IsActive())
            {
                if (!regenerateIfExists) return;
                tween.Kill();
            }
            var g = GetComponent<Graphic>();
            var cg = g == null ? GetComponent<CanvasGroup>() : null;
            tween = g != null ? g.DOFade(endValueFloat, duration) : cg != null ? cg.DOFade(endValueFloat, duration) : null;
            if (tween == null) return;
            tween.SetDelay(delay).SetLoops(loops, loopType).SetEase(easeType);
            if (!andPlay) tween.Pause();
        }

        public void DOPlay() { tween.Play(); }

        public void DOKill()
        {
            tween.Kill();
            tween = null;
        }
    }

    public static class ShortcutExtensions43
    {
        public static TweenerCore<Color> DOColor(this SpriteRenderer target, Color endValue, float duration)
            => Make.Col(target, () => target.color, c => target.color = c, endValue, duration);
    }
}
