/*
 * Handles one coin pickup. When a collider tagged "Blob" enters the coin's 2D trigger, it plays
 * the coin sound, adds one to the saved coin count, asks the UIViewCoin found in Start to refresh
 * with 0.25f, and destroys the coin.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class Coin : MonoBehaviour
{
    #region Variables
    private bool _hasRecieved;
    private UIViewCoin _uiViewCoin;
    #endregion

    #region Properties
    #endregion

    #region MonoBehaviour
    private void Start()
    {
        _uiViewCoin = FindObjectOfType<UIViewCoin>();
    }
    #endregion

    #region Public
    #endregion

    #region Private
    #endregion

    #region Events
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Destroy only takes effect at the end of the frame, so this flag stops a second trigger
        // in the same frame from counting the coin twice.
        if(_hasRecieved)
        {
            return;
        }

        if(other.CompareTag("Blob"))
        {
            _hasRecieved = true;
            AudioController.Instance.PlayCoinSoundEffect();
            SaveGameController.Instance.SaveGameData.Coin++;
            _uiViewCoin.UpdateCoinText(0.25f);
            Destroy(gameObject); // Remove coin once you picked it up.
        }
    }
    #endregion
}
