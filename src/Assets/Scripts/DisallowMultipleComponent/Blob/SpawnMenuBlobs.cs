/*
 * While a menu screen is shown, spawns a blob prefab of a type from _playerTypeList every one to
 * three seconds as a child of this object, strips its PlayerMove and attaches a MenuBlob carrying
 * that type. When the UI switches to gameplay, every spawned child is destroyed, and this repeats
 * each frame while gameplay lasts, so none remain; other UI states neither spawn nor clear.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class SpawnMenuBlobs : MonoBehaviour
{
    // Components
    private UIController _uiController;

    // Variables
    private float _timer;

    // Data
    private PlayerData.PlayerType[] _playerTypeList = 
    {
        PlayerData.PlayerType.Green,
        PlayerData.PlayerType.Red,
        PlayerData.PlayerType.Blue,
        PlayerData.PlayerType.Yellow,
        PlayerData.PlayerType.Pink,
        PlayerData.PlayerType.Turquoise,
        PlayerData.PlayerType.Purple,
        PlayerData.PlayerType.Grey,
        PlayerData.PlayerType.Clear,
        PlayerData.PlayerType.Orange
    };

    private void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        // The first spawn waits a random one to three seconds.
        _timer = Random.Range(1f, 3f);
    }

    private void Update()
    {
        // If on gameplay, destroy all children
        if (_uiController.ActiveUI == UIController.UIType.Game)
        {
            // The return skips the countdown, so the timer keeps whatever value it had when
            // gameplay began.
            DestroyChildren();
            return;
        }

        // If on valid menu
        if (_uiController.ActiveUI == UIController.UIType.MainMenu ||
            _uiController.ActiveUI == UIController.UIType.Options ||
            _uiController.ActiveUI == UIController.UIType.Shop ||
            _uiController.ActiveUI == UIController.UIType.Credits)
        {
            _timer -= Time.deltaTime;

            if (_timer < 0)
            {
                PlayerData.PlayerType randomPlayerType = _playerTypeList.GetRandomItem();
                // X is random within -3 to 3, while Y and Z follow this object, and parenting here
                // lets DestroyChildren find the blob.
                var ball = Instantiate(AssetController.Instance.PlayerAsset.PlayerDictionary[randomPlayerType].PlayerPrefab,
                    new Vector3(Random.Range(-3f, 3f), transform.position.y, transform.position.z), Quaternion.identity, transform);
                // Removes the PlayerMove component so the menu copy does not carry it.
                Destroy(ball.GetComponent<PlayerMove>());

                // Add MenuBlob
                ball.AddComponent<MenuBlob>().PlayerType = randomPlayerType;

                _timer = Random.Range(1f, 3f);
            }
        }
    }

    public void DestroyChildren()
    {
        if (transform.childCount == 0)
        {
            return;
        }

        // Walks from the last index down; Destroy is deferred to the end of the frame, so the
        // child count doesn't change during the loop.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
