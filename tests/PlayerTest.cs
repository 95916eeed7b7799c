using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Runs the player as a user would, with a settings file and, where a test asks, a data folder of its own.
public abstract class PlayerTest : IDisposable
{
    readonly string prefs = Path.GetTempFileName();
    protected string data;

    protected void Boot(params string[] args) => Player.Boot(new[] { "--prefs", prefs }.Concat(args).ToArray());

    protected void Prefs(params string[] lines) => File.WriteAllLines(prefs, lines);

    // Points the game at a folder holding these levels (level_1, level_2, ...) and an empty Random folder.
    protected void Data(params string[] levels)
    {
        data = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(data + "/Resources/Levels/Random");
        for (int i = 0; i < levels.Length; i++)
            File.WriteAllText(data + "/Resources/Levels/level_" + (i + 1) + ".txt", levels[i]);
        Application.dataPath = data;
    }

    protected static void Do(params string[] lines) => Array.ForEach(lines, Player.Do);

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static T Find<T>() => Object.FindObjectsOfType<T>().First();

    protected static string[] Texts() => Object.FindObjectsOfType<Text>().Select(t => t.text).ToArray();

    // Taps every tile round to its solution, each turn let to end, until the board is won.
    protected static void Solve()
    {
        Game game = Find<Game>();
        foreach (Tile tile in Object.FindObjectsOfType<Tile>())
            while (tile.currentRotation != tile.rightRotation && game.canUse)
            {
                Do("tap " + tile.transform.position.x + " " + tile.transform.position.y);
                while (game.rotating)
                    Engine.Frame();
            }
    }

    public void Dispose()
    {
        File.Delete(prefs);
        if (data != null)
            Directory.Delete(data, true);
    }
}
