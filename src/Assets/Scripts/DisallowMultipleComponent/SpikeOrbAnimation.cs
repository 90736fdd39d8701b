/*
 * On start, loops a DOTween rotation shake forever, with each object picking a random shake length
 * between 0.75 and 1.5 seconds.
 */
using UnityEngine;
using DG.Tweening;

[DisallowMultipleComponent]
public class SpikeOrbAnimation : MonoBehaviour
{
    // Tweening
    private void Start()
    {
        float randomPauseDuration = Random.Range(0.75f, 1.5f);

        // Sequence
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOShakeRotation(randomPauseDuration, 90f, 10, 90f));
        mySequence.SetLoops(-1);
    }
}
