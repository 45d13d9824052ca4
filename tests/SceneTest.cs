using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts afresh on the stand-in, with the example's scenes and a save folder of its own.</summary>
public abstract class SceneTest
{
    protected readonly string Saves = Directory.CreateTempSubdirectory("saves").FullName;

    protected SceneTest() => Scenes.Start(Saves);

    protected static void Frames(int count, float seconds = 0.02f)
    {
        for (int i = 0; i < count; i++) EngineHost.Frame(seconds);
    }

    /// <summary>Goes from the main menu into the level, as the game does, and runs its first frame.</summary>
    protected static Stage Play(int buildIndex)
    {
        SceneManager.LoadScene("MainMenu");
        SceneManager.LoadScene(buildIndex);
        EngineHost.Frame(0.02f);
        return Scenes.Level;
    }
}
