/*
 * Drives the level editor with scripted player commands and checks what it produces: the next free
 * level number, a built grid, placed and turned tile types, a stored and restored solution, a
 * saved level file that loads and plays, and the save and new-puzzle keys in endless mode. Tests
 * that touch level files call Data first, so those files go to a temporary folder.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EditorTests : PlayerTest
{
    /// <summary>
    /// Positions must match exactly and Single throws when no tile matches, so callers pass exact
    /// cell centres.
    /// </summary>
    static TileBuild At(float x, float y) =>
        Object.FindObjectsOfType<TileBuild>().Single(t => t.transform.position.x == x && t.transform.position.y == y);

    [Fact]
    public void LevelNumberIsTheFirstWithoutAFile()
    {
        Boot("--editor", "Menu");
        Data("1,1,0.0.3.0.0", "1,1,0.0.3.0.0");
        Load("Editor");
        Assert.Equal("3", Find<LevelBuild>().levelNr.text);
    }

    [Fact]
    public void BuildSetTypesTurnAndBringBackTheSolution()
    {
        Boot("--editor", "Editor");
        Do("type SizeX 3", "type SizeY 2", "click Build");
        Assert.Equal(3, Camera.main.orthographicSize);
        Assert.Equal(6, Object.FindObjectsOfType<TileBuild>().Length);
        // Three columns and two rows centred on the origin put the cells at x -1, 0, 1 and y -0.5,
        // 0.5, so (1, 0.5) is index (2, 1).
        Assert.Equal(new[] { 2, 1 }, new[] { At(1, 0.5f).indexX, At(1, 0.5f).indexY });
        Do("click 1", "shift-tap -1 -0.5", "tap -1 -0.5", "click 4", "shift-tap 0 -0.5", "tap 0 -0.5", "tap 0 -0.5",
            "click 3", "shift-tap 1 -0.5", "tap 1 -0.5", "tap 0 0.5");
        Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { At(-1, -0.5f).currentRotation, At(0, -0.5f).currentRotation, At(1, -0.5f).currentRotation, At(0, 0.5f).currentRotation });
        Assert.Equal(new[] { 1, 4, 3, -1 }, new[] { At(-1, -0.5f).type, At(0, -0.5f).type, At(1, -0.5f).type, At(0, 0.5f).type });
        Do("click SaveRight", "click Mix");
        Assert.Equal(0, At(1, -0.5f).currentRotation);
        Do("click LoadRight");
        Assert.All(Object.FindObjectsOfType<TileBuild>(), t => Assert.Equal(t.rightRotation, t.currentRotation));
        // Turn 1 of a type 1 tile shows as 270 degrees about z, the same angle TileClassTests
        // expects.
        Assert.Equal(new Vector3(0, 0, 270), At(-1, -0.5f).transform.eulerAngles);
    }

    [Fact]
    public void SavedLevelLoadsBackAndPlays()
    {
        Boot("--editor", "Menu");
        Data();
        Load("Editor");
        Do("type SizeX 2", "type SizeY 1", "click Build", "click 0", "shift-tap -0.5 0", "shift-tap 0.5 0",
            "tap 0.5 0", "tap 0.5 0", "click SaveRight", "tap -0.5 0", "click Save");
        // After the size, each tile is written as column.row.type.solution.current turn. SaveRight
        // stored 0 and 2 as the solutions, then the left tile was turned once more, so it reads
        // 0.0.0.0.1 and the right tile reads 1.0.0.2.2.
        Assert.Equal("2,1,0.0.0.0.1_1.0.0.2.2", File.ReadAllText(data + "/Resources/Levels/level_1.txt"));
        Do("click Next", "type LevelNr 1", "click Load");
        Assert.Equal(new[] { 1, 2 }, new[] { At(-0.5f, 0).currentRotation, At(0.5f, 0).rightRotation });
        PlayerPrefs.SetInt("Level", 0);
        Load("Level");
        // The left tile was saved at turn 1 with solution 0, so three taps carry it round its four
        // turns back to 0 and finish the level.
        Do("wait 3", "tap -0.5 0", "wait 0.3", "tap -0.5 0", "wait 0.3", "tap -0.5 0", "wait 0.3");
        Assert.Equal(1, PlayerPrefs.GetInt("LevelOpen"));
    }

    [Fact]
    public void EditorKeysSaveTheRandomPuzzleAndMakeANewOne()
    {
        Boot("--editor", "Menu");
        Data();
        File.WriteAllText(data + "/Resources/Levels/Random/level_1.txt", "");
        Do("click Endless", "wait 1", "key S");
        Game game = Find<Game>();
        string saved = File.ReadAllText(data + "/Resources/Levels/Random/level_2.txt");
        Assert.StartsWith(game.sizeX + "," + game.sizeY + ",", saved);
        Assert.Equal(Object.FindObjectsOfType<Tile>().Length, saved.Split(',')[2].Split('_').Length);
        Do("key N", "wait 0.1");
        Assert.Equal("Endless", Scene);
        Assert.NotSame(game, Find<Game>());
    }
}
