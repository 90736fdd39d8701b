/*
 * Pulses the object's scale forever with one DOTween sequence. It grows X and Y to
 * _animationScale, keeping the Z scale saved in Awake, then shrinks back to the saved scale, each
 * step over _duration.
 */
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;

[DisallowMultipleComponent]
public class TransformScalePauseAnimator : MonoBehaviour
{
    // Components
    private new Transform transform;

    // Data
    private Vector3 _sourceScale;

    // Data.Inspector
    [DisableInPlayMode]
    [SerializeField]
    private Vector2 _animationScale = new Vector2(1.2f, 1.2f);

    // Animation
    [DisableInPlayMode]
    [SerializeField]
    private Ease _ease = Ease.Linear;
    [DisableInPlayMode]
    [SerializeField]
    private float _duration = 0.5f;

    // Init
    private void Awake()
    {
        transform = gameObject.transform;
        _sourceScale = transform.localScale;
    }

    private void Start()
    {
        // Sequence
        Sequence mySequence = DOTween.Sequence();
        // Append returns the sequence, so SetEase and SetUpdate apply to the whole sequence.
        // SetUpdate(true) runs it on unscaled time, so the pulse continues while Time.timeScale is
        // 0.
        mySequence.Append(transform.DOScale(new Vector3(_animationScale.x, _animationScale.y, _sourceScale.z), _duration)).SetEase(_ease).SetUpdate(true);
        mySequence.Append(transform.DOScale(_sourceScale, _duration)).SetEase(_ease).SetUpdate(true);
        mySequence.SetLoops(-1);
    }
}
