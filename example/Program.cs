// The start: builds the scene, then reads commands, one a line, from standard input.
using System;

public static class Program
{
    public static void Main()
    {
        Scene scene = Scene.Build(Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "GameData",
            Environment.GetEnvironmentVariable("SMTP_HOST"), Environment.GetEnvironmentVariable("SMTP_PORT"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            scene.Execute(line);
        }
    }
}
