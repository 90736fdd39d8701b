// Stand-in for the Gradient Sky asset (Imphenzia.GradientSkyCamera): the sky's gradient, which the game sets.
using UnityEngine;

namespace Imphenzia
{
    public class GradientSkyCamera : MonoBehaviour
    {
        public Gradient gradient = new Gradient();
    }
}
