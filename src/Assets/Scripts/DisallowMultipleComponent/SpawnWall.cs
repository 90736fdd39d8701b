/*
 * Acts as a trigger that asks the scene's WallController for one more wall the first time a
 * collider tagged Blob enters it; later entries do nothing.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class SpawnWall : MonoBehaviour
{
    // Components
    private WallController _wallController;

    // Data
    private bool _hasSpawned;

    private void Awake()
    {
        _wallController = FindObjectOfType<WallController>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Blob") && !_hasSpawned)
        {
            _hasSpawned = true;
            _wallController.SpawnWall();
        }
    }
}
