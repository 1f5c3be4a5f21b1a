/*
 * Checks the menu scenes: which presses open the tutorial, the credits or the match, and which
 * quit. Each case boots a scene by its build index with Program.Boot, sends presses or button
 * clicks through Start.Type, and checks UnityPlayer's scene name or quit flag.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Start;

public class MenuTests
{
    [Fact]
    public void MainMenuOpensTutorialOrCreditsOrQuits()
    {
        Program.Boot(0);
        Type("press X1");
        Assert.Equal("Tutorial", UnityPlayer.SceneName);

        Program.Boot(0);
        Type("press Y2");
        Assert.Equal("Credits", UnityPlayer.SceneName);

        Program.Boot(0);
        Type("press B1");
        Assert.True(UnityPlayer.HasQuit);
    }

    [Fact]
    public void TutorialStepsThroughPanelsThenStartsTheMatch()
    {
        // The names of the active images show which tutorial panel is currently on screen.
        string[] Shown() => Object.FindObjectsOfType<Image>().Select(i => i.gameObject.name).ToArray();
        Program.Boot(1);
        Assert.Equal(new[] { "Tutorial 1" }, Shown());
        Type("press Y1");
        Assert.Equal(new[] { "Tutorial 2" }, Shown());
        // Y2 does not advance the panel; only the following Y1 starts the match.
        Type("press Y2", "press Y1");
        Assert.Equal("Gameplay", UnityPlayer.SceneName);

        Program.Boot(1);
        Type("press X2");
        Assert.Equal("Gameplay", UnityPlayer.SceneName);
    }

    [Fact]
    public void CreditsReturnToMainMenu()
    {
        Program.Boot(3);
        Type("press B1");
        Assert.Equal("Main Menu", UnityPlayer.SceneName);
    }

    [Fact]
    public void ButtonsLoadByBuildIndexWithTimeRunningAndExitQuits()
    {
        Program.Boot(2);
        Type("wait 61");
        // The 60 s match is over and the end screen has frozen time.
        Assert.Equal(0, Time.timeScale);
        Type("click Menu");
        Assert.Equal("Main Menu", UnityPlayer.SceneName);
        // Loading the menu restores timeScale to 1, so the next scene does not start frozen.
        Assert.Equal(1, Time.timeScale);

        Type("click Exit");
        Assert.True(UnityPlayer.HasQuit);
    }
}
