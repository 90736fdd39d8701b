/*
 * Flashes a UI Image's tint to a set color and back, either once or on a repeating cycle. Awake
 * caches the Image and its starting color. StartAnimation, called from Start or by hand, launches
 * one coroutine that schedules DOTween color tweens. _animating stops runs from overlapping, and
 * StopRepeating lets the current cycle finish before the loop ends.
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
public class UIImageColorAnimator : MonoBehaviour
{
    #region Cached Components

    private Image _image;

    #endregion

    #region Cached Properties

    private Color _sourceColor;

    #endregion
    
    #region Initialization

    private void Awake()
    {
        _image = GetComponent<Image>();
        // Each flash returns to this cached color, so a color set on the Image after Awake is
        // replaced when a flash ends.
        _sourceColor = _image.color;
    }

    #endregion
    
    #region Animation

    [SerializeField]
    private Color _animationColor = ColorExtension.Red;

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
    /// Duration of each of the color tweens.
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

    private IEnumerator Animation()
    {
        yield return new WaitForSeconds(_startDelay);

        if (!_repeat)
        {
            _image.DOColor(_animationColor, _duration).SetEase(_ease);
            // The return tween is delayed by one duration so it starts as the first one ends. With
            // the defaults, the animation color is reached at 0.2 s and the source color at 0.4 s.
            _image.DOColor(_sourceColor, _duration).SetEase(_ease).SetDelay(_duration);
            // Each cycle waits for both tweens plus the gap: 0.2 * 2 + 1 = 1.4 s with the
            // defaults.
            yield return new WaitForSeconds(_duration * 2 + _nextAnimationDelay);
        }
        else
        {
            // _repeat is checked only between cycles. If it was cleared during the start delay,
            // the single-flash branch above runs instead.
            while (_repeat)
            {
                _image.DOColor(_animationColor, _duration).SetEase(_ease);
                _image.DOColor(_sourceColor, _duration).SetEase(_ease).SetDelay(_duration);
                yield return new WaitForSeconds(_duration * 2 + _nextAnimationDelay);
            }
        }

        // Clears _animating so a later StartAnimation can begin a new run.
        StopAnimation();
    }

    #endregion
}
