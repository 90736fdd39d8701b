using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

[DisallowMultipleComponent]
public class SaveGameController : MonoBehaviour
{
    #region Variables
    public static SaveGameController Instance;

    private SaveGameData _saveGameData;
    private bool _hacked;
    private string _gameDataPath;
    private string _debugPath;
    #endregion

    #region Encapsulation
    public SaveGameData SaveGameData
    {
        get
        {
            return _saveGameData;
        }
        set
        {
            _saveGameData = value;
        }
    }

    // True when the save file's data disagrees with its hash.
    public bool Hacked
    {
        get
        {
            return _hacked;
        }
    }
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
            return;
        }

        // Debug log, begun at each launch
        _debugPath = Path.Combine(Application.persistentDataPath, "Debug.dat");
        File.WriteAllText(_debugPath, string.Empty);
        Application.logMessageReceived += LogMessageReceived;

        // Game data
        _gameDataPath = Path.Combine(Application.persistentDataPath, "GameData.dat");
        LoadGame();
    }
    #endregion

    #region Save / Load
    /// <summary>
    /// Writes the game data: its hash on the first line, then its json.
    /// </summary>
    public void SaveGame()
    {
        string json = JsonUtility.ToJson(_saveGameData, true);
        File.WriteAllText(_gameDataPath, Hash(json) + "\n" + json);
    }

    /// <summary>
    /// Reads the game data, or creates and saves the defaults when there is none.
    /// </summary>
    private void LoadGame()
    {
        if (!File.Exists(_gameDataPath))
        {
            _saveGameData = new SaveGameData();
            SaveGame();
            return;
        }

        string[] lines = File.ReadAllText(_gameDataPath).Split('\n', 2);
        _saveGameData = JsonUtility.FromJson<SaveGameData>(lines[1]);
        _hacked = lines[0] != Hash(lines[1]);
    }

    private string Hash(string json)
    {
        using (SHA256 sha256 = SHA256.Create())
        {
            return BitConverter.ToString(sha256.ComputeHash(Encoding.UTF8.GetBytes(json))).Replace("-", string.Empty);
        }
    }
    #endregion

    #region Debug
    private void LogMessageReceived(string condition, string stackTrace, LogType type)
    {
        File.AppendAllText(_debugPath, type + ": " + condition + "\n");
    }
    #endregion
}
