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
        GameManager.instance.SaveSettings();

        Host.Reset();
        Assert.Equal(new[] { 0, 0, 3, 0, 0, 0 }, GameManager.instance.LevelScores);
        Assert.Equal(2, GameManager.instance.FinalLevelIndex);
        Assert.Equal(1, GameManager.instance.ActivePlayerCamera);

        GameManager.instance.DeleteSettings();
        Assert.Equal(new int[6], GameManager.instance.LevelScores);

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
        Assert.InRange(overlay.color.a, 0.2f, 0.6f);
        Assert.Equal("PROGRESS SCENE", Application.loadedLevelName);

        LoadManager.instance.StartLoad(1);
        Host.Run(1);
        Assert.Equal("GAME NAME", Application.loadedLevelName);
        Assert.DoesNotContain("Level 1", Play.output.ToString());
    }
}
