using UnityEngine;

[DisallowMultipleComponent]
public class MenuBlob : MonoBehaviour
{
    #region Variables
    private PlayerData.PlayerType _playerType;
    private SlimeContainer _slimeContainer;
    #endregion

    #region Encapsulation
    public PlayerData.PlayerType PlayerType
    {
        get
        {
            return _playerType;
        }
        set
        {
            _playerType = value;
        }
    }
    #endregion

    #region MonoBehaviour
    private void Awake()
    {
        _slimeContainer = FindObjectOfType<SlimeContainer>();
    }
    #endregion

    #region Public
    #endregion

    #region Private
    #endregion

    #region Events
    private void OnJellyCollisionEnter2D(JellySprite.JellyCollision2D collision)
    {
        if (collision.Collision2D.gameObject.CompareTag("Spikes")) // Make sure to change the 'Untagged' Spikes tag to whatever tag you give the object that touching it should kill you.
        {
            AudioController.Instance.PlayDeathSoundEffect();
            GameObject splat = Instantiate(AssetController.Instance.PlayerAsset.PlayerDictionary[_playerType].DeathPrefab, transform.position + (Vector3.down * 2), Quaternion.identity, _slimeContainer.transform);
            splat.transform.localScale = splat.transform.localScale / 2; // Make it smaller because it is good firework effect with size 2.
            Destroy(gameObject);
        }
    }
    #endregion
}
