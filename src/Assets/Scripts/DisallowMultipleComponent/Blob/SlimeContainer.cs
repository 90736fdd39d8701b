/*
 * Once more than twenty children exist, destroys the first child, one per frame.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class SlimeContainer : MonoBehaviour
{
    private void Update()
    {
        if (transform.childCount > 20)
        {
            Destroy(transform.GetChild(0).gameObject);
        }
    }
}
