/*
 * Builds an endless chain of walls under this object: each new WallView is placed at the newest
 * child's EndPosition and given a type picked with GetRandomItem from _wallList, while the first
 * wall uses the Starting type. Once the child count passes _maxWalls, the oldest child is
 * destroyed, so children stay in spawn order. SpawnReviveWall places a RestartWall at a height
 * taken from the saved score and chains four more walls after it.
 */
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public class WallController : MonoBehaviour
{
    // Data
    private List<WallData.WallType> _wallList;

    // Data.Inspector
    [SerializeField]
    private int _maxWalls = 5;

    public void Awake()
    {
        // Starting, Narrow, Wide and RestartWall are left out, so random picks never yield them.
        _wallList = new List<WallData.WallType>();
        _wallList.Add(WallData.WallType.WideBarrier);
        _wallList.Add(WallData.WallType.WideSpikes);
        _wallList.Add(WallData.WallType.WideSaw);
        _wallList.Add(WallData.WallType.DoubleWall);
        _wallList.Add(WallData.WallType.WideVerticalSaw);
        _wallList.Add(WallData.WallType.WideNinjaStar);
        _wallList.Add(WallData.WallType.WideVerticalLeft);
        _wallList.Add(WallData.WallType.WideVerticalRight);
        _wallList.Add(WallData.WallType.WideLaser);
        _wallList.Add(WallData.WallType.DoubleWallCoinLeft);
        _wallList.Add(WallData.WallType.DoubleWallCoinRight);
    }

    public void SpawnStartingWalls()
    {
        for (int i = 0; i < 5; i++)
        {
            SpawnWall();
        }
    }

    public void SpawnWall()
    {
        GameObject wall;
        Vector3 position;

        // First, Set Inital Position to Active Wall's EndPoint
        if (transform.childCount < 1)
        {
            // Spawn Starting Walls
            position = new Vector3(0f, -4f);
            wall = Instantiate(AssetController.Instance.WallPrefab, position, Quaternion.identity, transform);
            wall.GetComponent<WallView>().Setup(WallData.WallType.Starting);
        }
        // Subsequent Walls will be positioned on the current wall's end point
        else
        {
            // The last child is the newest wall, since Instantiate with a parent adds it as the
            // last sibling.
            position = transform.GetChild(transform.childCount - 1).GetComponent<WallView>().EndPosition;
            wall = Instantiate(AssetController.Instance.WallPrefab, position, Quaternion.identity, transform);
            wall.GetComponent<WallView>().Setup(_wallList.GetRandomItem());
        }

        // Destroy Oldest Wall (First Element in Heirarchy)
        if (transform.childCount > _maxWalls)
        {
            // Removing one wall per call is enough because each call adds exactly one.
            Destroy(transform.GetChild(0).gameObject);
        }
    }

    public void SpawnReviveWall()
    {
        GameObject wall;

        // Spawn wall on top of last spawned walls
        Vector3 position = Vector3.up * (SaveGameController.Instance.SaveGameData.Score / 10f);
        // A score of 250 gives a RestartWall at y = 25, and the SpawnWall calls that follow chain
        // from it as the newest child.
        wall = Instantiate(AssetController.Instance.WallPrefab, position, Quaternion.identity, transform);
        wall.GetComponent<WallView>().Setup(WallData.WallType.RestartWall);
        for (int i = 0; i < 4; i++)
        {
            SpawnWall();
        }
    }
}
