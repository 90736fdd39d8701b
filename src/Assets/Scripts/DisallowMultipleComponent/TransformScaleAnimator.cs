/*
 * Pulses this object's scale: after a start delay, a coroutine tweens X and Y to _animationScale
 * and then back to the scale captured in Awake, then waits before the next pulse. StartAnimation
 * and StopAnimation manage the running coroutine through _animating, and Start can begin it
 * automatically. With _repeat off, one pulse runs and the coroutine then stops itself.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;

[DisallowMultipleComponent]
[RequireComponent(typeof(Transform))]
public class TransformScaleAnimator : MonoBehaviour
{
    // Components
    private new Transform transform;

    // Data
    private Vector3 _sourceScale;

    // Data.Inspector
    [SerializeField]
    private Vector2 _animationScale = new Vector2(1f, 1f);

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
    [Range(0.5f, 20f)]
    [SerializeField]
    private float _startDelay = 0.5f;
    [SerializeField]
    private float _duration = 0.2f;
    [SerializeField]
    private float _nextAnimationDelay = 1f;
    [SerializeField]
    private bool _repeat = true;

    // Init
    private void Awake()
    {
        transform = gameObject.transform;
        // Captured once, so later changes to localScale are not treated as the rest size.
        _sourceScale = transform.localScale;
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
        // Prevents a second coroutine from running alongside the first.
        if (_animating)
        {
            return;
        }

        // Keeps the handle so StopAnimation can stop this exact run.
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

        // Stopping the coroutine leaves any DOScale tweens it already started to finish on their
        // own.
        StopCoroutine(_animationCoroutine);
        _animating = false;
    }

    /// <summary>
    /// Each pulse and its pause take _duration * 2 plus _nextAnimationDelay; with the defaults of
    /// 0.2 and 1 that is 1.4 seconds. Z always stays at the source Z.
    /// </summary>
    private IEnumerator Animation()
    {
        // Pause
        yield return new WaitForSeconds(_startDelay);

        // Iterate Once
        if (!_repeat)
        {
            // Zoom
            transform.DOScale(new Vector3(_animationScale.x, _animationScale.y, _sourceScale.z), _duration).SetEase(_ease);
            // Back
            transform.DOScale(new Vector3(_sourceScale.x, _sourceScale.y, _sourceScale.z), _duration).SetEase(_ease).SetDelay(_duration);

            // Pause
            yield return new WaitForSeconds(_duration * 2f + _nextAnimationDelay);
        }

        // Iterate On Loop
        while (_repeat)
        {
            // Zoom
            transform.DOScale(new Vector3(_animationScale.x, _animationScale.y, _sourceScale.z), _duration).SetEase(_ease);
            // Back
            transform.DOScale(new Vector3(_sourceScale.x, _sourceScale.y, _sourceScale.z), _duration).SetEase(_ease).SetDelay(_duration);

            // Pause
            yield return new WaitForSeconds(_duration * 2f + _nextAnimationDelay);
        }

        // End animation
        StopAnimation();
    }
}
