/*
 * Swaps a UI Image's sprite to a second sprite and back, either once or on a repeating cycle.
 * Awake caches the Image and its starting sprite. StartAnimation, called from Start or by hand,
 * launches one coroutine that schedules DOTween tweens whose completion callbacks perform the
 * swaps. _animating stops runs from overlapping, and StopRepeating lets the current cycle finish.
 */
using System;
using System.Collections;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
public class UIImageSpriteAnimator : MonoBehaviour
{
    #region Cached Components

    private Image _image;

    #endregion

    #region Cached Properties

    private Sprite _sourceSprite;

    #endregion
    
    #region Initialization

    private void Awake()
    {
        _image = GetComponent<Image>();
        // The sprite present at Awake is the one SourceSprite restores at the end of every cycle.
        _sourceSprite = _image.sprite;
    }

    #endregion
    
    #region Animation

    [SerializeField]
    private Sprite _animationSprite;

    /// <summary>
    /// Ease of the animation tween.
    /// </summary>
    [SerializeField]
    private Ease _ease = Ease.OutCubic;

    /// <summary>
    /// Delay before the first animation.
    /// </summary>
    [Range(0.5f, 20f)]
    [SerializeField]
    private float _startDelay = 0.5f;

    /// <summary>
    /// Duration of each of the tweens.
    /// </summary>
    [SerializeField]
    private float _duration = 0.2f;

    /// <summary>
    /// Delay before the next repeat.
    /// </summary>
    [SerializeField]
    private float _nextAnimationDelay = 1f;

    [SerializeField]
    private bool _animateOnStart = false;

    [SerializeField]
    private bool _repeat = true;

    private bool _animating = false;

    /// <summary>
    /// StopAnimation uses this to stop the exact coroutine; it stays null until the first
    /// StartAnimation.
    /// </summary>
    private Coroutine _animationCoroutine = null;

    private void Start()
    {
        if (_animateOnStart)
        {
            StartAnimation();
        }
    }

    [DisableInEditorMode]
    [Button("Start Animation", ButtonSizes.Small)]
    public void StartAnimation()
    {
        if (_animating)
        {
            return;
        }

        _animationCoroutine = StartCoroutine(Animation());
        _animating = true;
    }
    
    [DisableInEditorMode]
    [Button("Stop Animation", ButtonSizes.Small)]
    public void StopAnimation()
    {
        if (_animationCoroutine == null)
        {
            return;
        }

        StopCoroutine(_animationCoroutine);
        _animating = false;
    }
        
    public void StopRepeating()
    {
        _repeat = false;
    }
    
    /// <summary>
    /// Completion callback of the first tween in each cycle.
    /// </summary>
    private void AnimationSprite()
    {
        _image.sprite = _animationSprite;
    }

    /// <summary>
    /// Completion callback of the delayed second tween, which restores the cached sprite.
    /// </summary>
    private void SourceSprite()
    {
        _image.sprite = _sourceSprite;
    }

    private IEnumerator Animation()
    {
        yield return new WaitForSeconds(_startDelay);

        if (!_repeat)
        {
            // The tint tween to white serves as a timer: the animation sprite appears when it
            // completes after _duration. It also leaves the Image tinted white.
            _image.DOColor(Color.white, _duration).SetEase(_ease).OnComplete(AnimationSprite);
            // Delayed one duration, this tween completes at 2 * _duration. With the defaults, the
            // swapped sprite shows from 0.2 s to 0.4 s.
            _image.DOColor(Color.white, _duration).SetEase(_ease).OnComplete(SourceSprite).SetDelay(_duration);
            // Each cycle lasts both tweens plus the gap: 0.2 * 2 + 1 = 1.4 s with the defaults.
            yield return new WaitForSeconds(_duration * 2 + _nextAnimationDelay);
        }
        else
        {
            // _repeat is checked only between cycles, so StopRepeating takes effect after the
            // current cycle's wait.
            while (_repeat)
            {
                _image.DOColor(Color.white, _duration).SetEase(_ease).OnComplete(AnimationSprite);
                _image.DOColor(Color.white, _duration).SetEase(_ease).OnComplete(SourceSprite).SetDelay(_duration);
                yield return new WaitForSeconds(_duration * 2 + _nextAnimationDelay);
            }
        }

        // Clears _animating so StartAnimation can begin a new run.
        StopAnimation();
    }

    #endregion
}
