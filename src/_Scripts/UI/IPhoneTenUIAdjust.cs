/*
 * An empty component, allowed once per GameObject, that adds no behaviour of its own.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class IPhoneTenUIAdjust : MonoBehaviour {
}
