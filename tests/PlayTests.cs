/*
 * Plays through the game's modes with scripted taps, key presses and waits: level selection and
 * unlocking, the last level, a missing level file, endless and timed runs with their saved scores.
 * It also checks board rules such as loose ends, the bounds of generated puzzles and the end angle
 * of a smooth turn. Several tests seed the settings file with Prefs before Boot, or point the game
 * at their own levels with Data and then reload a scene with Load, so the new data is read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PlayTests : PlayerTest
{
    [Fact]
    public void LevelSelectOpensLevelOne()
    {
        Boot("Levels");
        Assert.Equal(new[] { "Back", "1", "-", "-" }, Texts());
        // Only level 1 starts open, so the locked button 2 is clicked first, and level 1 must
        // still be the one that opens.
        Do("click 2", "click 1", "wait 0.5");
        Assert.Equal("Level", Scene);
        Assert.Equal(1, Find<Game>().levelNr);
    }

    [Fact]
    public void SolvingLevelOneOpensTheNext()
    {
        Boot("Level");
        Do("wait 3");
        Solve();
        // LevelOpen counts from 0, so solving level 1 stores 1, and the list then shows button 2
        // as open.
        Assert.Equal(1, PlayerPrefs.GetInt("LevelOpen"));
        Do("wait 0.5", "click Next", "wait 1");
        Assert.Equal(2, Find<Game>().levelNr);
        Do("click Back", "wait 1");
        Assert.Equal(new[] { "Back", "1", "2", "-" }, Texts());
    }

    [Fact]
    public void LastLevelIsDone()
    {
        // LevelOpen 2 opens all three levels, and level 3 has no next level, so its end screen
        // offers Done, which returns to the list.
        Prefs("LevelOpen=2");
        Boot("Levels");
        Do("click 3", "wait 3.5");
        Solve();
        Do("wait 0.5", "click Done", "wait 0.5");
        Assert.Equal("Levels", Scene);
    }

    [Fact]
    public void MissingLevelShowsErrorAndAnyKeyGoesToMenu()
    {
        Prefs("Version=1.0.3", "Level=0");
        Boot("Menu");
        Data();
        Load("Level");
        // The empty data folder has no file for level 0, and the error text carries the level
        // number and the stored version.
        Assert.Contains("L 0-V 1.0.3", Find<Game>().errorText.text);
        Do("key Space", "wait 0.1");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void EndlessPuzzleIsWonByTurningEveryTile()
    {
        Boot("Menu");
        Do("click Endless", "wait 1.5");
        Game game = Find<Game>();
        Assert.True(Object.FindObjectsOfType<Tile>().Length >= 20);
        Solve();
        Do("wait 0.5", "click Next", "wait 1.5");
        Assert.Equal("Endless", Scene);
        Assert.NotSame(game, Find<Game>());
    }

    [Fact]
    public void TimedRunCountsEachSolveOnceAndEndsAtZero()
    {
        Boot("Menu");
        Do("click Time", "wait 1.5");
        Solve();
        Do("wait 2");
        Assert.Equal("Time", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("TimeLevels"));
        // One solve raises TimeLevels to 1, and the stored clock has already run below 59 of its
        // 60 seconds, so 60 more seconds of waiting end the run.
        Assert.True(PlayerPrefs.GetFloat("Time") < 59);
        Do("wait 60");
        Assert.Equal("TimeEnd", Scene);
        Assert.Equal("You completed 1 levels", Find<TimeEnd>().completed.text);
    }

    [Fact]
    public void TimeEndKeepsTheBestRun()
    {
        Prefs("TimeLevels=3", "TimeLevelsBest=2");
        Boot("TimeEnd");
        // 3 solved against a stored best of 2 shows New best, and reloading the end screen then
        // reports 3 as the best.
        Assert.Equal("New best", Find<TimeEnd>().best.text);
        Do("click Again", "wait 0.5");
        Assert.Equal("Time", Scene);
        Assert.Equal(60, PlayerPrefs.GetFloat("Time"));
        Load("TimeEnd");
        Assert.Equal("You best run was 3 levels", Find<TimeEnd>().best.text);
    }

    [Fact]
    public void LooseEndsKeepTheBoardUnsolved()
    {
        Boot("Menu");
        // A dead end at (0,0) beside an empty cell and a pair of dead ends that face each other.
        Data("2,2,0.0.0.0.0_0.1.-1_1.0.0.3.3_1.1.0.1.1");
        Load("Level");
        Do("wait 3");
        Tile end = Find<Tile>();
        // It turns to face down and left off the board, up to the empty cell, right to a tile with no exit back.
        for (int turn = 1; turn <= 4; turn++)
        {
            Do("tap -0.5 -0.5", "wait 0.3");
            // The turn wraps modulo 4, and canUse stays true after each turn, so no rotation
            // counts as a win.
            Assert.Equal(turn % 4, end.currentRotation);
            Assert.True(Find<Game>().canUse);
        }
    }

    [Fact]
    public void GeneratedPuzzlesAreTrimmedAndSolvable()
    {
        Prefs("Level=-1");
        Boot("Menu");
        for (int i = 0; i < 20; i++)
        {
            Load("Endless");
            Game game = Find<Game>();
            Tile[] tiles = Object.FindObjectsOfType<Tile>();
            // Every generated board must reach all four edges of its stated size, so no empty row
            // or column is left at a border.
            Assert.Equal(new[] { 0, game.sizeX - 1, 0, game.sizeY - 1 },
                new[] { tiles.Min(t => t.indexX), tiles.Max(t => t.indexX), tiles.Min(t => t.indexY), tiles.Max(t => t.indexY) });
            foreach (Tile t in tiles)
            {
                // Setting each tile straight to its solution and refreshing its exits, with no
                // taps, lets CheckGrid judge the solution alone, and checkLossEnd must stay false.
                t.currentRotation = t.rightRotation;
                t.UpdateExits();
            }
            game.CheckGrid();
            Assert.False(game.checkLossEnd);
        }
    }

    [Fact]
    public void SmoothTurnEndsOnTheTileAngle()
    {
        Boot("Menu");
        Data("2,1,0.0.0.0.0_1.0.4.0.0");
        Load("Level");
        Do("wait 3");
        foreach (Tile tile in Object.FindObjectsOfType<Tile>())
            for (int turn = 0; turn < 4; turn++)
            {
                // Both tiles lie on y 0, so tapping at the tile's x hits it. Each tap must start a
                // turn that is over within 0.3 seconds and leaves the transform exactly on the
                // tile's angle.
                Do("tap " + tile.transform.position.x + " 0");
                Assert.True(Find<Game>().rotating);
                Do("wait 0.3");
                Assert.False(Find<Game>().rotating);
                Assert.Equal(tile.GetRotation360(), tile.transform.eulerAngles);
            }
    }
}
