/*
 * Moves this object back and forth along local X between -3.5 and 3.5 forever with a DOTween
 * sequence, and _leftSaw picks which end it reaches first.
 */
using UnityEngine;
using DG.Tweening;

[DisallowMultipleComponent]
public class StarHorizontalMove : MonoBehaviour
{
    [SerializeField]
    private bool _leftSaw;

    // Tweening
    private void Start()
    {
        // Chosen once, so each object keeps the same hold time at both ends on every loop.
        float randomPauseDuration = Random.Range(0.5f, 2f);

        // Sequence
        if (_leftSaw)
        {
            Sequence mySequence = DOTween.Sequence();
            mySequence.Append(transform.DOLocalMoveX(3.5f, 1f));
            // Tweening to the X it already holds acts as a hold lasting randomPauseDuration
            // seconds.
            mySequence.Append(transform.DOLocalMoveX(3.5f, randomPauseDuration)); // --random pause duration
            mySequence.Append(transform.DOLocalMoveX(-3.5f, 1f));
            mySequence.Append(transform.DOLocalMoveX(-3.5f, randomPauseDuration)); //--random pause duration
            mySequence.SetLoops(-1);
        }
        else
        {
            Sequence mySequence = DOTween.Sequence();
            mySequence.Append(transform.DOLocalMoveX(-3.5f, 1f));
            mySequence.Append(transform.DOLocalMoveX(-3.5f, randomPauseDuration)); // --random pause duration
            mySequence.Append(transform.DOLocalMoveX(3.5f, 1f));
            mySequence.Append(transform.DOLocalMoveX(3.5f, randomPauseDuration)); //--random pause duration
            mySequence.SetLoops(-1);
        }
    }
}
