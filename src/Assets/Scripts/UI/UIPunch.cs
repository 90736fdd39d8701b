/*
 * Loops a scale punch on this object forever and ignores the time scale, so it keeps animating
 * while the game is paused.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Assertions;

[DisallowMultipleComponent]
public class UIPunch : MonoBehaviour
{
    [SerializeField][Range(0.05f, 0.15f)] private float _punchStrength = 0.05f;

    #region Start
    
    private void Start()
    {
        // Punch Sequence
        Sequence punchSequence = DOTween.Sequence();
        punchSequence.Append(transform.DOPunchScale(new Vector3(_punchStrength, _punchStrength, _punchStrength), 0.5f, 10, 1f));
        punchSequence.Append(transform.DOScale(Vector3.one, 0.1f));
        // Scaling to a size it already has makes a one-second pause before the sequence repeats.
        punchSequence.Append(transform.DOScale(Vector3.one, 1f));

        punchSequence.SetLoops(-1);
        punchSequence.SetUpdate(true);
    }

    #endregion
}
