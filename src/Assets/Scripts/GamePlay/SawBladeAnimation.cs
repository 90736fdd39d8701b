/*
 * Spins the object by taking 5 degrees off its z rotation every physics step.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class SawBladeAnimation : MonoBehaviour
{
    private float _sawSpeed = 5f;

    private void FixedUpdate()
    {
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z - _sawSpeed);
    }
}
