// Stand-in for DOTween (Demigiant): the DOTween class, Ease and TweenCallback, written here from the
// game's callers. The engine's frame loop calls Step once per frame and Clear when a scene is loaded.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // The eases the game names, plus OutQuad, DOTween's default for a new tween (a Sequence gets Linear).
    // The numbers are DOTween's, so serialized values mean the same ease.
    public enum Ease
    {
        Linear = 1,
        OutSine = 3,
        OutQuad = 6,
        OutCubic = 9
    }

    public static class DOTween
    {
        private static List<Tween> _tweens = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        internal static void Add(Tween tween) => _tweens.Add(tween);

        // Advances every playing tween; tweens created during this Step wait for the next one.
        internal static void Step(float deltaTime, float unscaledDeltaTime)
        {
            List<Tween> tweens = _tweens;
            int count = tweens.Count;
            for (int i = 0; i < count && i < tweens.Count; i++)
            {
                Tween tween = tweens[i];
                if (!tween.IsPlaying)
                {
                    continue;
                }
                // Safe mode: a tween whose target was destroyed is killed silently.
                if (tween.IsTargetDestroyed())
                {
                    tween.Kill();
                    continue;
                }
                try
                {
                    tween.Advance(tween.IsIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    tween.Kill();
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => !t.IsPlaying);
        }

        // Kills every tween (a new scene is loaded).
        internal static void Clear()
        {
            foreach (Tween tween in _tweens)
            {
                tween.Kill();
            }
            _tweens = new List<Tween>();
        }

        // The share of the way done at time t (0..1) of a tween with this ease.
        internal static float Evaluate(Ease ease, float t) => ease switch
        {
            Ease.OutSine => (float)Math.Sin(t * Math.PI / 2.0),
            Ease.OutQuad => 1f - (1f - t) * (1f - t),
            Ease.OutCubic => 1f - (1f - t) * (1f - t) * (1f - t),
            _ => t
        };
    }
}
