/*
 * Holds WallData for each wall type, stored through Odin's serializer because Unity cannot
 * serialize dictionaries itself.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "WallAsset", menuName = "Asset/Wall Asset", order = 1)]
public class WallAsset : SerializedScriptableObject
{
    [SerializeField]
    public Dictionary<WallData.WallType, WallData> WallDictionary;
}
