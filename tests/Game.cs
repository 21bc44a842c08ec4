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
    /// <summary>
    /// Saves go to a fresh folder before any test touches them.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void UseFreshSaves()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", path);
    }

    static Game()
    {
        Program.Boot();
    }

    public static string Do(string command)
    {
        return Program.Execute(command);
    }

    public static void Load(string scene)
    {
        // A dialogue is kept across loads: one left open by an earlier test is closed first.
        var dialogue = UnityEngine.Object.FindObjectOfType<Dialogue>();
        if (dialogue != null && dialogue.DualogueObject != null) dialogue.DualogueObject.SetActive(false);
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
