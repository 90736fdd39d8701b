using UnityEngine;
using DG.Tweening;

[DisallowMultipleComponent]
public class PillarXMove : MonoBehaviour
{
    [SerializeField] private bool _leftSaw;

    private void Start()
    {
        float waitTime = Random.Range(0.5f, 2f);
        if (_leftSaw)
        {
            Sequence sequence = DOTween.Sequence(); // Combine some DOTween together.
            sequence.Append(transform.DOLocalMoveX(-2f, 1f)); // 1st animation, move out to X = -2.
            sequence.Append(transform.DOLocalMoveX(-2f, waitTime)); // Add a waiting time for saw. 2nd animation.
            sequence.Append(transform.DOLocalMoveX(-2.5f, 1f)); // Go back in 3rd animation.
            sequence.Append(transform.DOLocalMoveX(-2.5f, waitTime)); // Wait again for 4th animation.
            sequence.SetLoops(-1); // Keep looping everything.
        }
        else
        {
            Sequence sequence = DOTween.Sequence(); // Combine some DOTween together.
            sequence.Append(transform.DOLocalMoveX(2f, 1f)); // 1st animation, move out to X = 2.
            sequence.Append(transform.DOLocalMoveX(2f, waitTime)); // Add a waiting time for saw. 2nd animation.
            sequence.Append(transform.DOLocalMoveX(2.5f, 1f)); // Go back in 3rd animation.
            sequence.Append(transform.DOLocalMoveX(2.5f, waitTime)); // Wait again for 4th animation.
            sequence.SetLoops(-1); // Keep looping everything.
        }
    }
}
