/*
 * Pairs a wall prefab with its end offset, which WallView adds to its own position to find where
 * the next wall spawns. WallType is the key of the asset's dictionary.
 */
using System;
using UnityEngine;

[Serializable]
public class WallData
{
    public GameObject WallPrefab;
    public Vector3 EndPosition;

    // Constructor
    public WallData(GameObject wallPrefab, Vector3 endPosition)
    {
        WallPrefab = wallPrefab;
        EndPosition = endPosition;
    }

    public enum WallType
    {
        Starting,
        Narrow,
        Wide,
        WideBarrier,
        WideSpikes,
        WideSaw,
        DoubleWall,
        WideNinjaStar,
        WideVerticalSaw,
        WideVerticalRight,
        WideVerticalLeft,
        WideLaser,
        RestartWall,
        DoubleWallCoinLeft,
        DoubleWallCoinRight
    }
}
