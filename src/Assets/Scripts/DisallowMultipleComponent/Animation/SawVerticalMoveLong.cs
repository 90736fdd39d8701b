/*
 * Loops the object up and down with DOTween over a longer, slower path: two seconds up to local Y
 * 15, a random hold, two seconds down to 5, and another hold.
 */
using UnityEngine;
using DG.Tweening;

[DisallowMultipleComponent]
public class SawVerticalMoveLong : MonoBehaviour
{
    // Tweening
    private void Start()
    {
        float randomPauseDuration = Random.Range(0.25f, 1f);

        // Sequence
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOLocalMoveY(15f, 2f));
        // Tweening to the Y the object already holds moves nothing, so this step only waits.
        mySequence.Append(transform.DOLocalMoveY(15f, randomPauseDuration)); // --random pause duration
        mySequence.Append(transform.DOLocalMoveY(5f, 2f));
        mySequence.Append(transform.DOLocalMoveY(5f, randomPauseDuration)); //--random pause duration
        mySequence.SetLoops(-1);
    }
}
