// Plays the example's scene in this process: a fresh scene and data folder, commands as a player types them, and
// what the game printed.
using System;
using System.Globalization;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests share the console, engine statics and singletons, so test parallelization is turned off.
/// </summary>
public sealed class Play
{
    private readonly StringWriter _output = new StringWriter();

    public Play(string dataPath = null, string smtpHost = null, string smtpPort = null)
    {
        // Invariant culture makes numbers print as asserted, e.g. "1,234" and "0.25".
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        DataPath = dataPath ?? Directory.CreateTempSubdirectory("game").FullName;
        // The console is global, so each new Play takes the output over from any older one.
        Console.SetOut(_output);
        // A fixed seed makes random draws repeat from run to run.
        UnityEngine.Random.InitState(0);
        UnityEngine.Application.internetReachability = UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork;
        Scene = Scene.Build(DataPath, smtpHost, smtpPort);
    }

    public string DataPath { get; }
    public Scene Scene { get; }

    // Runs the commands and returns what was printed meanwhile.
    public string Run(params string[] commands)
    {
        // Run clears the buffer, so Run and Log hold only the latest call's output.
        _output.GetStringBuilder().Clear();
        foreach (string command in commands)
        {
            Scene.Execute(command);
        }
        return _output.ToString();
    }

    public string Log => _output.ToString();

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static SaveGameData Save => SaveGameController.Instance.SaveGameData;

    // The topmost shown panel, as `show` prints it last.
    public string Screen()
    {
        string shown = Run("show");
        return shown.Substring(shown.LastIndexOf('['));
    }
}
