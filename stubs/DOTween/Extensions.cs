// Replaces the DOTween library, not DOTween itself: the settings, controls and shortcuts that the
// game calls. Controls are extension methods, so they are safe on a null tween.
using System;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>The end becomes the start plus the value; on a sequence, for each of its steps.</summary>
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// complete is ignored in this stub, unlike DOTween, where true completes the tween before
        /// killing it.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) t.killed = true;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null) t.playing = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.playing = false;
            return t;
        }

        /// <summary>Back to the beginning, paused.</summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null) return;
            t.Reset();
            t.playing = false;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 value, float duration, TweenOptions options = TweenOptions.Lerp)
        {
            return TweenManager.Add(new Tweener { target = target, getter = getter, setter = setter, value = value, duration = duration, options = options });
        }

        /// <summary>
        /// snapping is ignored here, unlike DOTween, which rounds the values to whole numbers when
        /// it is set.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => To(t, () => t.position, v => t.position = v, endValue, duration);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => To(t, () => t.position, v => t.position = new Vector3(v.x, t.position.y, t.position.z), new Vector3(endValue, 0), duration);

        /// <summary>
        /// mode is ignored and only the z angle is written, unlike DOTween, which rotates on all
        /// three axes.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => To(t, () => t.eulerAngles, v => t.rotation = Quaternion.Euler(0, 0, v.z), endValue, duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => To(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
            => To(t, () => t.localScale, v => t.localScale = new Vector3(v.x, t.localScale.y, t.localScale.z), new Vector3(endValue, 0), duration);

        /// <summary>Swings toward punch and back, vibrato times, ending where it started.</summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Tweener tween = To(t, () => t.localScale, v => t.localScale = v, punch, duration, TweenOptions.Punch);
            tween.vibrato = vibrato;
            tween.elasticity = elasticity;
            return tween;
        }

        /// <summary>Random offsets up to strength, ending where it started.</summary>
        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => Shake(t, () => t.localScale, v => t.localScale = v, duration, strength, fadeOut);

        /// <summary>
        /// vibrato, randomness and snapping are ignored in this stub, unlike DOTween, which uses
        /// them to shape the shake.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
            => Shake(t, () => t.position, v => t.position = v, duration, strength, fadeOut);

        static Tweener Shake(Transform t, Func<Vector3> getter, Action<Vector3> setter, float duration, float strength, bool fadeOut)
        {
            Tweener tween = To(t, getter, setter, new Vector3(strength, strength), duration, TweenOptions.Shake);
            tween.fadeOut = fadeOut;
            return tween;
        }

        public static Tweener DOFade(this Image image, float endValue, float duration)
            => To(image, () => new Vector3(image.color.a, 0), v => image.color = new Color(image.color.r, image.color.g, image.color.b, v.x), new Vector3(endValue, 0), duration);

        /// <summary>
        /// Kills the playing tweens of this target, first run to their end when complete is set;
        /// those inside a sequence are left to it.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            Tween[] found = TweenManager.active.Where(t => ReferenceEquals(t.target, target)).ToArray();
            foreach (Tween t in found)
            {
                if (complete) t.Step(float.PositiveInfinity);
                t.killed = true;
            }
            return found.Length;
        }
    }
}
