/*
 * Asset that maps each PlayerType to its player, splat and death prefabs. It derives from Odin's
 * SerializedScriptableObject so the Dictionary can be edited and saved, since Unity cannot
 * serialize dictionaries itself.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerAsset", menuName = "Asset/Player Asset", order = 1)]
public class PlayerAsset : SerializedScriptableObject
{
    #region Variables
    /// <summary>
    /// A type with no entry throws KeyNotFoundException when indexed, as MenuBlob does for its
    /// DeathPrefab.
    /// </summary>
    [SerializeField] public Dictionary<PlayerData.PlayerType, PlayerData> PlayerDictionary;
    #endregion
}

[System.Serializable]
public class PlayerData
{
    #region Variables
    public GameObject PlayerPrefab;
    public GameObject SplatPrefab;
    public GameObject DeathPrefab;
    #endregion

    #region Enums
    // Each entry is the style and their color.
    public enum PlayerType
    {
        Green,
        Yellow,
        Blue,
        Red,
        Purple,
        Orange,
        Turquoise,
        Pink,
        Grey,
        Clear
    }
    #endregion

    #region Constructors
    public PlayerData(GameObject playerPrefab, GameObject splatPrefab, GameObject deathPrefab)
    {
        PlayerPrefab = playerPrefab;
        SplatPrefab = splatPrefab;
        DeathPrefab = deathPrefab;
    }
    #endregion
}
