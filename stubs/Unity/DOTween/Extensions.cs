// Stand-in for DOTween (Demigiant): the settings that chain on a tween and the shortcuts the game calls
// on Transform, Camera and Image, written here from the game's callers.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Unlike DOTween, whose DOLocalMoveX, DOLocalMoveY and DOMove take an optional snapping
    /// argument that rounds to whole values, these shortcuts take none and always interpolate
    /// smoothly.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t._ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t._delay = delay;
            return t;
        }

        // -1 = forever.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t._loops = loops;
            return t;
        }

        // true = unaffected by Time.timeScale.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t._isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t._onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.localPosition.x, t =>
            {
                Vector3 p = target.localPosition;
                p.x = Mathf.LerpUnclamped(start, endValue, t);
                target.localPosition = p;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.localPosition.y, t =>
            {
                Vector3 p = target.localPosition;
                p.y = Mathf.LerpUnclamped(start, endValue, t);
                target.localPosition = p;
            });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.position,
                t => target.position = Vector3.LerpUnclamped(start, endValue, t));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.localScale,
                t => target.localScale = Vector3.LerpUnclamped(start, endValue, t));
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color start = Color.white;
            return new Tweener(target, duration, () => start = target.color,
                t => target.color = Color.LerpUnclamped(start, endValue, t));
        }

        // Out to start + punch and back, oscillating vibrato half-times with a fading amplitude; the swings
        // below the start are scaled by elasticity (0..1).
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10,
            float elasticity = 1f)
        {
            Vector3 start = Vector3.zero;
            float halfSwings = Math.Max(1, vibrato);
            return new Tweener(target, duration, () => start = target.localScale, t =>
            {
                float swing = Mathf.Sin(Mathf.PI * halfSwings * t) * (1f - t);
                target.localScale = start + punch * (swing < 0f ? swing * Mathf.Clamp01(elasticity) : swing);
            });
        }

        /// <summary>
        /// DOTween's version also takes fadeOut, true by default; this stub has no such argument,
        /// and the strength always fades, as ShakePoints builds it.
        /// </summary>
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10,
            float randomness = 90f)
        {
            Transform transform = target.transform;
            Vector3 start = Vector3.zero;
            Vector3[] points = null;
            return new Tweener(target, duration, () =>
            {
                start = transform.localPosition;
                points = ShakePoints(duration, strength, vibrato, randomness, false);
            }, t => transform.localPosition = start + Along(points, t));
        }

        // strength in degrees, on all three axes.
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f,
            int vibrato = 10, float randomness = 90f)
        {
            Quaternion start = Quaternion.identity;
            Vector3[] points = null;
            return new Tweener(target, duration, () =>
            {
                start = target.localRotation;
                points = ShakePoints(duration, strength, vibrato, randomness, true);
            }, t => target.localRotation = start * Quaternion.Euler(Along(points, t)));
        }

        // Offsets from the start: zero, then about vibrato shakes a second, each turning about
        // 180 +- randomness degrees from the last with a fading strength, and zero again at the end.
        private static Vector3[] ShakePoints(float duration, float strength, int vibrato, float randomness,
            bool threeAxes)
        {
            int shakes = Math.Max(2, (int)(vibrato * duration));
            Vector3[] points = new Vector3[shakes + 2];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i <= shakes; i++)
            {
                float radians = angle * Mathf.PI / 180f;
                Vector3 direction = new Vector3(Mathf.Cos(radians), Mathf.Sin(radians),
                    threeAxes ? UnityEngine.Random.Range(-1f, 1f) : 0f);
                points[i] = direction / direction.magnitude * (strength * (shakes - i + 1) / shakes);
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
            }
            return points;
        }

        private static Vector3 Along(Vector3[] points, float t)
        {
            float at = Mathf.Clamp01(t) * (points.Length - 1);
            int i = Math.Min((int)at, points.Length - 2);
            return Vector3.LerpUnclamped(points[i], points[i + 1], at - i);
        }
    }
}
