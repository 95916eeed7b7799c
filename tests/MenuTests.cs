/*
 * Checks the menu flow through scripted player commands. It covers the logo handing over to the
 * menu and storing the version, and each menu button loading its scene and setting Level. It also
 * covers the two-press escape to quit, the how-to screen, the mute setting and the single music
 * object across scene changes, and the ad banner's calls as printed to the console.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : PlayerTest
{
    [Fact]
    public void LogoLeadsToMenu()
    {
        Boot();
        Do("wait 1.5");
        Assert.Equal("Logo", Scene);
        Do("wait 0.5");
        Assert.Equal("Menu", Scene);
        Assert.Equal("1.0.3", PlayerPrefs.GetString("Version"));
    }

    [Theory]
    [InlineData("Levels", 0)]
    [InlineData("Time", -2)]
    [InlineData("Endless", -1)]
    [InlineData("Donate", 0)]
    [InlineData("HowTo", 0)]
    public void EachButtonLoadsItsScene(string button, int level)
    {
        Boot("Menu");
        Do("click " + button, "wait 0.5");
        Assert.Equal(button, Scene);
        Assert.Equal(level, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void EscapeOnceShowsThePromptTwiceQuits()
    {
        Boot("Menu");
        Do("key Escape", "wait 1");
        Assert.False(Application.quitRequested);
        // After one Escape the exit prompt is fully shown while the quit flag stays down, and four
        // and a half seconds later it has faded out. Two presses in a row then set quitRequested.
        Assert.True(Find<MenuManager>().exit.alpha >= 1);
        Do("wait 3.5");
        Assert.True(Find<MenuManager>().exit.alpha <= 0);
        Do("key Escape", "key Escape");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void HowToScrollsToTopAndGoesBack()
    {
        Boot("HowTo");
        Do("wait 0.5");
        Assert.Equal(1, Find<ScrollRect>().verticalNormalizedPosition);
        Assert.False(Find<HowToManager>().fade.gameObject.activeSelf);
        Do("click Back", "wait 0.5");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void MuteIsKeptAcrossMenuLoads()
    {
        Boot("Menu");
        Do("click Mute", "click HowTo", "wait 0.5", "click Back", "wait 0.5");
        Assert.Equal("Menu", Scene);
        // After the round trip through HowTo, the stored volume, the toggle and the music source
        // must all agree.
        Assert.Equal(1, PlayerPrefs.GetFloat("volume"));
        Assert.False(Find<Toggle>().isOn);
        Assert.Equal(1, GameObject.FindGameObjectWithTag("Music").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void OneMusicPlaysAfterReturningToMenu()
    {
        Boot("Menu");
        GameObject music = GameObject.FindGameObjectWithTag("Music");
        Do("click HowTo", "wait 0.5", "click Back", "wait 0.5");
        // Coming back to the menu must not add a second Music object: the one from the first load
        // stays the only one and keeps playing.
        Assert.Same(music, Assert.Single(GameObject.FindGameObjectsWithTag("Music")));
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AdManagerRequestsATopBannerAndDestroysItOnLeaving()
    {
        // The assertions read the banner's calls from console lines, so output is redirected for
        // the boot and the scene change, and finally restores the real writer even if a step
        // throws.
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            Boot("Menu");
            Do("click HowTo", "wait 0.5");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("banner YOUR_AD_UNIT_ID 320x50 at Top created", output.ToString());
        Assert.Contains("ad requested for banner YOUR_AD_UNIT_ID 320x50 at Top", output.ToString());
        Assert.Contains("banner YOUR_AD_UNIT_ID 320x50 at Top destroyed", output.ToString());
    }
}
