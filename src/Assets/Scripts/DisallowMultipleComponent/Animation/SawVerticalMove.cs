/*
 * Moves the object up and down forever with DOTween: one second up to a local Y, a random hold,
 * one second down to a lower Y, then another hold. _lowSaw picks the heights: 7.5 and 5 if set,
 * otherwise 15 and 12.5.
 */
using UnityEngine;
using DG.Tweening;

[DisallowMultipleComponent]
public class SawVerticalMove : MonoBehaviour
{
    [SerializeField]
    private bool _lowSaw;

    // Tweening
    private void Start()
    {
        // This is drawn once per object in Start, so each saw gets its own hold between 0.25 and 1
        // seconds and keeps it on every loop.
        float randomPauseDuration = Random.Range(0.25f, 1f);

        // Sequence
        if (_lowSaw)
        {
            Sequence mySequence = DOTween.Sequence();
            mySequence.Append(transform.DOLocalMoveY(7.5f, 1f));
            mySequence.Append(transform.DOLocalMoveY(7.5f, randomPauseDuration)); // --random pause duration
            mySequence.Append(transform.DOLocalMoveY(5f, 1f));
            mySequence.Append(transform.DOLocalMoveY(5f, randomPauseDuration)); //--random pause duration
            mySequence.SetLoops(-1);
        }
        else
        {
            Sequence mySequence = DOTween.Sequence();
            mySequence.Append(transform.DOLocalMoveY(15f, 1f));
            mySequence.Append(transform.DOLocalMoveY(15f, randomPauseDuration)); // --random pause duration
            mySequence.Append(transform.DOLocalMoveY(12.5f, 1f));
            mySequence.Append(transform.DOLocalMoveY(12.5f, randomPauseDuration)); //--random pause duration
            mySequence.SetLoops(-1);
        }
    }
}
