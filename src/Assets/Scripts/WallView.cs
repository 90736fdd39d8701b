using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[DisallowMultipleComponent]
public class WallView : MonoBehaviour
{
    // Data.Inspector
    [ReadOnly]
    [SerializeField]
    private WallData.WallType _wallType;
    [ReadOnly]
    [SerializeField]
    private GameObject _wallGameObject;
    [ReadOnly]
    [SerializeField]
    private Color _wallColor;
    // End point of Wall for next wall segment to spawn on
    private Vector3 _endPosition;

    // Data
    private List<SpriteRenderer> _spriteList;
    private bool _hasSetup;

    public Vector3 EndPosition
    {
        get { return _endPosition; }
    }

    private void Start()
    {
        _spriteList = new List<SpriteRenderer>();
    }

    // Setup relevant wall data
    public void Setup(WallData.WallType walltype)
    {
        // Get templated wall data from asset
        WallData wallData = AssetController.Instance.WallAsset.WallDictionary[walltype];

        _wallType = walltype;
        _endPosition = wallData.EndPosition + transform.position;
        _wallGameObject = Instantiate(wallData.WallPrefab, transform);
        _hasSetup = true;
    }
}
