/*
 * Exposes the inspector-assigned player and wall assets and the wall prefab through read-only
 * properties, reached by other scripts through AssetController.Instance. The first copy persists
 * across scene loads, and any later copy destroys its own game object in Awake.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class AssetController : MonoBehaviour
{
    #region Variables
    public static AssetController Instance;

    [SerializeField] private PlayerAsset _playerAsset;
    [SerializeField] private WallAsset _wallAsset;
    [SerializeField] private GameObject _wallPrefab;
    #endregion

    #region Encapsulation
    public PlayerAsset PlayerAsset { get { return _playerAsset; } }
    public WallAsset WallAsset { get { return _wallAsset; } }
    public GameObject WallPrefab { get { return _wallPrefab; } }
    #endregion

    #region MonoBehaviour
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != Instance)
        {
            Destroy(gameObject);
        }
    }
    #endregion
}
