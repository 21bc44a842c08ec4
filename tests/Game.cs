using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The one game of the test run, booted as the example boots it; tests load the scenes they need.
/// </summary>
public static class Game
{
    static Game()
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DATA_PATH")))
        {
            string path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", path);
        }
        Program.Boot();
    }

    public static string Do(string command)
    {
        return Program.Execute(command);
    }

    public static void Load(string scene)
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(scene);
        EngineLoop.Run(5);
    }

    public static void Menu()
    {
        Load("Menu");
    }

    public static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }
}
