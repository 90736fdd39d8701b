// Stand-in for DOTween (Demigiant): Tween, Tweener and Sequence, written here from the game's callers.
// Loops are DOTween's Restart loops: each loop replays from the start values captured the first time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal Ease _ease;
        internal float _delay;
        internal int _loops = 1;
        internal bool _isIndependentUpdate;
        internal TweenCallback _onComplete;
        internal Sequence _sequence;
        private bool _killed;
        private bool _complete;
        private double _elapsed;
        private long _loop = -1;

        internal Tween(Ease ease)
        {
            _ease = ease;
            DOTween.Add(this);
        }

        // A tween nested in a Sequence is driven by it, not by DOTween.Step.
        internal bool IsPlaying => !_killed && !_complete && _sequence == null;
        internal bool IsIndependentUpdate => _isIndependentUpdate;

        // One loop, without the delay.
        internal abstract float Duration { get; }

        // Its whole time inside a Sequence (nested tweens can't loop forever).
        internal float Span => _delay + Duration * Math.Max(1, _loops);

        internal abstract bool IsTargetDestroyed();

        // Sets the target(s) at this position of the current loop, in [0, Duration].
        internal abstract void Render(float position);

        internal virtual void BeginLoop()
        {
        }

        internal void Kill() => _killed = true;

        internal void Advance(float delta)
        {
            _elapsed += delta;
            Goto(_elapsed);
        }

        // Back to before its start, for the next loop of its Sequence.
        internal void Rewind()
        {
            _loop = -1;
            _complete = false;
        }

        // Moves to this time since the tween was started, its delay included.
        internal void Goto(double time)
        {
            if (time < _delay)
            {
                return;
            }
            float duration = Duration;
            int loops = Math.Max(1, _loops);
            bool complete = (_loops >= 0 || _sequence != null) && time >= _delay + duration * loops;
            long loop;
            double position;
            if (complete)
            {
                loop = loops - 1;
                position = duration;
            }
            else
            {
                double elapsed = time - _delay;
                loop = duration > 0f ? (long)Math.Floor(elapsed / duration) : 0;
                position = elapsed - loop * (double)duration;
            }
            if (loop != _loop)
            {
                if (_loop >= 0)
                {
                    Render(duration);
                }
                _loop = loop;
                BeginLoop();
            }
            Render((float)position);
            if (complete)
            {
                _complete = true;
                _onComplete?.Invoke();
            }
        }
    }

    // Animates one value of one target; it reads its start value when it first renders (after its delay).
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object _target;
        private readonly float _duration;
        private readonly Action _capture;
        private readonly Action<float> _apply;
        private bool _captured;

        internal Tweener(UnityEngine.Object target, float duration, Action capture, Action<float> apply)
            : base(Ease.OutQuad)
        {
            _target = target;
            _duration = duration;
            _capture = capture;
            _apply = apply;
        }

        internal override float Duration => _duration;

        internal override bool IsTargetDestroyed() => _target == null;

        internal override void Render(float position)
        {
            if (!_captured)
            {
                _captured = true;
                _capture();
            }
            _apply(DOTween.Evaluate(_ease, _duration > 0f ? Math.Min(1f, position / _duration) : 1f));
        }
    }

    // Plays its tweens one after another; its own ease warps the whole timeline.
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> _tweens = new List<Tween>();
        private float _rendered = -1f;

        internal Sequence()
            : base(Ease.Linear)
        {
        }

        public Sequence Append(Tween tween)
        {
            tween._sequence = this;
            _tweens.Add(tween);
            return this;
        }

        internal override float Duration => _tweens.Aggregate(0f, (duration, tween) => duration + tween.Span);

        internal override bool IsTargetDestroyed() => _tweens.Exists(t => t.IsTargetDestroyed());

        internal override void BeginLoop()
        {
            _rendered = -1f;
            foreach (Tween tween in _tweens)
            {
                tween.Rewind();
            }
        }

        internal override void Render(float position)
        {
            float duration = Duration;
            bool end = position >= duration;
            float eased = end ? duration : duration * DOTween.Evaluate(_ease, position / duration);
            float start = 0f;
            foreach (Tween tween in _tweens)
            {
                float span = tween.Span;
                // Each tween whose turn has come and that had not yet reached its end.
                if ((end || eased >= start) && _rendered < start + span)
                {
                    tween.Goto(end ? span : Math.Min(eased - start, span));
                }
                start += span;
            }
            _rendered = eased;
        }
    }
}
