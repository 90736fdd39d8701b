/*
 * Moves this object to (0, 0, -11) and its first child to the world origin when SetPositionTen is
 * called.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class CameraTen : MonoBehaviour {
    private Transform _child;
    private void Awake() {
        // The first child is cached once here, so the object needs at least one child before Awake
        // runs.
        _child = transform.GetChild(0);
    }
    public void SetPositionTen() {
        transform.position = new Vector3(0, 0, -11);
        _child.position = new Vector3(0, 0, 0);
    }
}
