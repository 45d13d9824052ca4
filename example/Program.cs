// The start: does the engine's part for the scripts in src/ on the engine stand-in in stubs/, and
// plays the intro, the main menu and the first level. The save folder is the first argument, or
// the example's own output folder.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

const float frame = 0.02f;
// The save folder is trimmed of any trailing separator, since AppContext.BaseDirectory usually
// ends with one.
Scenes.Start(args.Length > 0 ? Path.GetFullPath(args[0]) : Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory));
// Runs on each scene load: it logs the scene, then builds that scene's objects.
EngineHost.Build = scene =>
{
    Console.WriteLine($"Scene {scene.buildIndex} loads: {scene.name}");
    Scenes.Build(scene);
};

SceneManager.LoadScene(0);
// Runs frames until the active scene leaves build index 0, giving each frame a fresh intro sprite
// named intro1, intro2 and so on.
for (int i = 1; SceneManager.GetActiveScene().buildIndex == 0; i++)
{
    Scenes.Intro.sprite = new Sprite { name = "intro" + i };
    EngineHost.Frame(frame);
}

Console.WriteLine($"Saved progress: current level {LiveData.instance.current_level}");
EngineHost.Frame(frame);
Scenes.MainMenu.Ui.Level_Select();
EngineHost.Frame(frame);
Console.WriteLine("Level select opens; the first level is pressed");
Scenes.MainMenu.Buttons[0].On_press();

var level = Scenes.Level;
EngineHost.Frame(frame);
level.Ui.ActivateRocket(0);
var rocket = level.Rockets[0].transform;
var zombie = level.Zombies[0].transform;
Console.WriteLine($"Rocket activated with {level.Units[0].text} units; zombie at ({zombie.position.x}, {zombie.position.y})");
// Steers until the rocket is within 1 unit of the zombie, or stops after 999 steps.
for (int step = 1; (zombie.position - rocket.position).magnitude > 1 && step < 1000; step++)
{
    Vector2 toward = (zombie.position - rocket.position).normalized;
    // The touch sits 80 units from the stick base, in the zombie's direction.
    EngineHost.Touch(new Touch { fingerId = 0, position = (Vector2)level.StickBase.position + toward * 80 });
    EngineHost.Frame(frame);
    if (step % 10 == 0)
        Console.WriteLine($"Rocket at ({rocket.position.x:0.00}, {rocket.position.y:0.00}), thrust pitch {level.Audio.RocketTrust.pitch:0.00}");
}
EngineHost.Touch();
Console.WriteLine("The rocket reaches the zombie");
// The hit is delivered as a trigger message from the rocket, carrying the zombie's collider.
level.Rockets[0].SendMessage("OnTriggerEnter2D", zombie.GetComponent<Collider2D>());
EngineHost.Frame(frame);
Console.WriteLine(level.WinPanel.activeSelf ? "The zombie breaks apart: level cleared, the win panel shows" : "The level is not cleared");
Console.WriteLine($"Saved progress read back: {File.ReadAllText(Path.Combine(Application.persistentDataPath, "lopilop.sud"))}");
