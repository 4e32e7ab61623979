/*
 * Checks the menus and scene loading from a fresh run. Settings kept by SaveSettings survive
 * Host.Reset, and the score array is sized to the level count. Escape steps back from a level to
 * the progress scene, then to the title scene, and then quits. StartLoad fades before it loads and
 * drops loads asked for meanwhile. Level buttons stay locked until the previous level has a score,
 * and the tutorial's start button reacts to gaze and tap, which the tests simulate with
 * Example.Look and Play.Press.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SettingsOutliveTheRunAndResetWhenTheLevelCountChanges()
    {
        Play.Fresh();
        GameManager.instance.LevelScores[2] = 3;
        GameManager.instance.FinalLevelIndex = 2;
        GameManager.instance.ActivePlayerCamera = 1;
        // Host.Reset then starts a new run that reads these values back from the settings file.
        GameManager.instance.SaveSettings();

        Host.Reset();
        // The array has one entry per scene, six here, with level 2's score at index 2.
        Assert.Equal(new[] { 0, 0, 3, 0, 0, 0 }, GameManager.instance.LevelScores);
        Assert.Equal(2, GameManager.instance.FinalLevelIndex);
        Assert.Equal(1, GameManager.instance.ActivePlayerCamera);

        GameManager.instance.DeleteSettings();
        Assert.Equal(new int[6], GameManager.instance.LevelScores);

        // With a seventh scene, the next run's score array has seven entries, all zero.
        Host.scenes.Add(new KeyValuePair<string, System.Action>("Level 3", () => { }));
        Host.Reset();
        Assert.Equal(new int[7], GameManager.instance.LevelScores);
    }

    [Fact]
    public void BackLeavesALevelThenTheProgressScreenThenQuits()
    {
        Play.Fresh();
        LoadManager.instance.StartLoad(1);
        Host.Run(1);
        Assert.Equal("Level 1", Application.loadedLevelName);

        Play.Press(KeyCode.Escape);
        Host.Run(1);
        Assert.Equal("PROGRESS SCENE", Application.loadedLevelName);

        Play.Press(KeyCode.Escape);
        Host.Run(1);
        Assert.Equal("GAME NAME", Application.loadedLevelName);
        // The title scene is the last step back; the next Escape quits within the same frame.
        Assert.False(Host.quit);

        Play.Press(KeyCode.Escape);
        Assert.True(Host.quit);
    }

    [Fact]
    public void StartLoadFadesOutThenLoadsAndIgnoresLoadsMeanwhile()
    {
        Play.Fresh();
        Image overlay = GameObject.Find("FadeOverlay").GetComponent<Image>();
        LoadManager.instance.StartLoad("GAME NAME");
        Host.Run(0.2f);
        // At 0.2 s into the fade the overlay is partly opaque and the old scene is still loaded.
        Assert.InRange(overlay.color.a, 0.2f, 0.6f);
        Assert.Equal("PROGRESS SCENE", Application.loadedLevelName);

        // A load asked for during the fade is dropped: the first load completes and Level 1 never
        // shows up in the output.
        LoadManager.instance.StartLoad(1);
        Host.Run(1);
        Assert.Equal("GAME NAME", Application.loadedLevelName);
        Assert.DoesNotContain("Level 1", Play.output.ToString());

        // With no player camera to fade, the scene loads at once and later loads still work.
        UnityEngine.SceneManagement.SceneManager.LoadScene("_DeathMessageScene");
        LoadManager.instance.StartLoad("GAME NAME");
        Host.Frame();
        Assert.Equal("GAME NAME", Application.loadedLevelName);
        // Scene 0 is the progress scene, so this checks that StartLoad still works after the
        // immediate load.
        LoadManager.instance.StartLoad(0);
        Host.Run(1);
        Assert.Equal("PROGRESS SCENE", Application.loadedLevelName);
    }

    [Fact]
    public void ALevelButtonOpensOnceThePreviousLevelHasAScore()
    {
        Play.Fresh();
        Image highlight = GameObject.Find("Level 2").GetComponent<Image>();
        Example.Look("Level 2");
        Play.Press(KeyCode.Mouse0);
        Host.Run(1);
        // Gazing at and tapping the locked button neither highlights it, nor plays a sound, nor
        // loads a scene.
        Assert.Equal(0, highlight.color.a);
        Assert.DoesNotContain("play:", Play.output.ToString());
        Assert.Equal("PROGRESS SCENE", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("Lock"));

        // Scores for levels 1 and 2 unlock the Level 2 button once reloading scene 0 rebuilds the
        // progress scene.
        GameManager.instance.LevelScores[1] = 1;
        GameManager.instance.LevelScores[2] = 2;
        LoadManager.instance.StartLoad(0);
        Host.Run(1);
        Assert.Null(GameObject.Find("Lock"));
        Assert.NotNull(GameObject.Find("Chevron2"));
        Assert.Null(GameObject.Find("Chevron3"));

        // The reload replaced the button, so its Image is looked up again.
        highlight = GameObject.Find("Level 2").GetComponent<Image>();
        Example.Look("Level 2");
        Assert.Equal(1, highlight.color.a);
        Assert.Contains("play: Level 2", Play.output.ToString());
        Play.Press(KeyCode.Mouse0);
        Host.Run(1);
        Assert.Equal("Level 2", Application.loadedLevelName);
    }

    [Fact]
    public void TheStartButtonHighlightsAndATapHidesTheTutorialAndStartsTheLevel()
    {
        Play.Fresh();
        LoadManager.instance.StartLoad(1);
        Host.Run(1);
        // Read after the load: with the tutorial shown, the attempt is counted only on the tap,
        // unlike a level entered without a tutorial, where the load counts it.
        int attempts = GameManager.instance.ConsecutiveLevelAttempts;
        Image highlight = GameObject.Find("StartButton").GetComponent<Image>();
        // Gazing at the button enables its highlight and plays its sound; looking at another
        // object turns the highlight off.
        Example.Look("StartButton");
        Assert.True(highlight.enabled);
        Assert.Contains("play: StartButton (", Play.output.ToString());
        Example.Look("Pulse");
        Assert.False(highlight.enabled);

        Example.Look("StartButton");
        Play.Press(KeyCode.Mouse0);
        Assert.Null(GameObject.Find("Tutorial"));
        Assert.Contains("play: StartButtonSound", Play.output.ToString());
        Assert.Equal(attempts + 1, GameManager.instance.ConsecutiveLevelAttempts);
    }
}
