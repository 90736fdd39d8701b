/*
 * Plays a repeating there-and-back world position tween on this transform. StartAnimation launches
 * the Animation coroutine and sets _animating, so a second call is ignored while it runs.
 * StopAnimation stops that coroutine and clears the flag. Each cycle tweens to a target and then
 * back to the position saved in Awake. The target is either that position shifted by the X/Y
 * offset in _animationPosition, or _animationPosition taken as an absolute point.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;

[DisallowMultipleComponent]
[RequireComponent(typeof(Transform))]
public class TransformPositionAnimator : MonoBehaviour 
{
    // Position types
    public enum PositionType
    {
        FromCurrentPosition,
        ToAnimationPosition
    }

    // Components
    private new Transform transform;

    // Components.Inspector
    [SerializeField]
    private PositionType _positionType;
    
    // Data
    private Vector3 _sourcePosition;

    // Data.Inspector
    [SerializeField]
    private Vector2 _animationPosition;

    // Variables.Inspector
    [SerializeField]
    private bool _animateOnStart;

    // States
    private bool _animating;

    // Coroutine
    private Coroutine _animationCoroutine;

    // Animation
    [SerializeField]
    private Ease _ease = Ease.OutSine;
    /// <summary>
    /// Only the start delay is clamped in the inspector; _duration and _nextAnimationDelay have no
    /// limits.
    /// </summary>
    [Range(0.5f, 20f)]
    [SerializeField]
    private float _startDelay = 0.5f;
    [SerializeField]
    private float _duration = 0.2f;
    [SerializeField]
    private float _nextAnimationDelay = 1f;
    /// <summary>
    /// The loop in Animation reads this on every pass. Clearing it at runtime ends the loop after
    /// the current cycle's wait.
    /// </summary>
    [SerializeField]
    private bool _repeat = true;

    // Init
    private void Awake()
    {
        transform = gameObject.transform;
        // The world position is captured once here and is the return point of every cycle, so
        // moving the object later does not change where it returns.
        _sourcePosition = transform.position;
    }

    private void Start()
    {
        if (_animateOnStart)
        {
            StartAnimation();
        }
    }

    // Animate
    [Button("Start Animation", ButtonSizes.Small), DisableInEditorMode]
    public void StartAnimation()
    {
        // This guard keeps two coroutines from running at once and starting overlapping tweens.
        if (_animating)
        {
            return;
        }

        _animationCoroutine = StartCoroutine(Animation());
        _animating = true;
    }

    [Button("Stop Animation", ButtonSizes.Small), DisableInEditorMode]
    public void StopAnimation()
    {
        if (_animationCoroutine == null)
        {
            return;
        }

        // Only the coroutine stops here. DOMove tweens already started are separate DOTween tweens
        // and play on to their end.
        StopCoroutine(_animationCoroutine);
        _animating = false;
    }

    /// <summary>
    /// The backward tween is delayed by _duration so it begins as the forward one ends. The wait of
    /// _duration * 2 + _nextAnimationDelay then covers both legs plus the gap. With the defaults
    /// this is 0.2 * 2 + 1 = 1.4 seconds per cycle. In ToAnimationPosition, the Vector2 target
    /// becomes a Vector3 with Z 0. With _repeat off, one cycle runs, the loop is skipped, and
    /// StopAnimation clears _animating so StartAnimation can run again.
    /// </summary>
    private IEnumerator Animation()
    {
        // Pause
        yield return new WaitForSeconds(_startDelay);

        // Iterate Once
        if (!_repeat)
        {
            // From Current
            if (_positionType == PositionType.FromCurrentPosition)
            {
                // Only X and Y are shifted and Z is kept. For example, a source of (2, 3, 0) and
                // an offset of (1, -1) give a target of (3, 2, 0).
                Vector3 origin = _sourcePosition;
                origin.x += _animationPosition.x;
                origin.y += _animationPosition.y;

                // Toward
                transform.DOMove(origin, _duration).SetEase(_ease);
                // Backwards
                transform.DOMove(_sourcePosition, _duration).SetEase(_ease).SetDelay(_duration);
            }
            // To Current
            else if (_positionType == PositionType.ToAnimationPosition)
            {
                // Toward
                transform.DOMove(_animationPosition, _duration).SetEase(_ease);
                // Backwards
                transform.DOMove(_sourcePosition, _duration).SetEase(_ease).SetDelay(_duration);
            }

            // Pause
            yield return new WaitForSeconds(_duration * 2f + _nextAnimationDelay);
        }

        // Iterate On Loop
        while (_repeat)
        {
            // From Current
            if (_positionType == PositionType.FromCurrentPosition)
            {
                // This computes the same target as the single pass, rebuilt from the saved source
                // on each cycle.
                Vector3 origin = _sourcePosition;
                origin.x += _animationPosition.x;
                origin.y += _animationPosition.y;

                // Toward
                transform.DOMove(origin, _duration).SetEase(_ease);
                // Backwards
                transform.DOMove(_sourcePosition, _duration).SetEase(_ease).SetDelay(_duration);
            }
            // To Current
            else if (_positionType == PositionType.ToAnimationPosition)
            {
                // Toward
                transform.DOMove(_animationPosition, _duration).SetEase(_ease);
                // Backwards
                transform.DOMove(_sourcePosition, _duration).SetEase(_ease).SetDelay(_duration);
            }

            // Pause
            yield return new WaitForSeconds(_duration * 2f + _nextAnimationDelay);
        }

        // End animation
        StopAnimation();
    }
}
