/*
 * Shows and hides UI by setting scale to one or zero rather than by activation, both for its own
 * panel and for the shared background it reaches through the UIController found in Awake. Every
 * panel carrying this script starts hidden from Awake but stays active.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class UIAnimator : MonoBehaviour
{
    // Components
    private UIController _uiController;

    #region Awake

    private void Awake()
    {
        _uiController = FindObjectOfType<UIController>();

        // Panels start hidden
        HideAnimation();
    }

    #endregion

    #region Animation

    public void DisplayAnimation()
    {
        transform.localScale = Vector3.one;
    }

    public void HideAnimation()
    {
        transform.localScale = Vector3.zero;
    }

    public void DisplayBackgroundAnimation()
    {
        _uiController.UIBackground.localScale = Vector3.one;
    }

    public void HideBackgroundAnimation()
    {
        _uiController.UIBackground.localScale = Vector3.zero;
    }

    #endregion
}
