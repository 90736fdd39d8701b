/*
 * Every 0.1 seconds, adds 180 degrees to this object's X rotation and resets the timer, so it
 * keeps flipping between two orientations.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class SpikeAnimation : MonoBehaviour
{
    private float _timer;

    private void Awake()
    {
        _timer = 0.1f;
    }

    // Animate
    private void Update()
    {
        _timer -= Time.deltaTime;

        if (_timer < 0)
        {
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x + 180f, transform.rotation.eulerAngles.y, 
                transform.rotation.eulerAngles.z);
            _timer = 0.1f;
        }
    }
}
