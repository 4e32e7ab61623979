/*
 * Enters level 1 or 2 through Play.Enter from a fresh run and checks how a level plays out. At the
 * start come the music, the shield and enemy waves after a delay. A defended level yields a score
 * and a saved best, while an undefended one wears the shield down to death. Ambient sounds follow
 * the enemies, and the score table is checked against the shield left. The tests read the printed
 * output and the saved settings file to see what happened.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void ALevelWithoutTutorialStartsMusicShieldAndWavesAfterTheDelay()
    {
        Play.Fresh();
        int attempts = GameManager.instance.ConsecutiveLevelAttempts;
        Play.Enter(1, false);
        Assert.Contains("play: MainMusicObject", Play.output.ToString());
        Assert.NotNull(GameObject.Find("ShieldGUI"));
        Assert.Equal(attempts + 1, GameManager.instance.ConsecutiveLevelAttempts);
        Assert.Null(GameObject.Find("Enemy 1-1"));

        Host.Run(1);
        Assert.NotNull(GameObject.Find("Enemy 1-1"));
        Assert.Equal(1, GameManager.instance.ItemsSpawned);
    }

    [Fact]
    public void ALevelClearedEndsWithItsBestScoreSaved()
    {
        Play.Fresh();
        Play.Enter(1, false);
        Play.Defend(12);
        Assert.Equal(3, GameManager.instance.LevelScores[1]);
        // The file holds a key, a tab and the comma-joined array on each line, so level 1's score
        // is the array's second entry.
        Assert.Contains("LevelScores\t0,3,0", File.ReadAllText(Host.prefsFile));
        Assert.NotNull(GameObject.Find("End Of Level Message"));
        Assert.Contains("play: EndSoundObject", Play.output.ToString());
        Assert.Equal(0, GameManager.instance.ConsecutiveLevelAttempts);

        // A worse run: the first enemy reaches the shield, the rest are destroyed.
        Play.Enter(1, false);
        Host.Run(7);
        Play.Defend(12);
        Assert.Equal(2, GameManager.instance.LastLevelScore);
        // The best score stays 3 although this run scored 2.
        Assert.Equal(3, GameManager.instance.LevelScores[1]);
        // The output still holds the first clear's analytics line, scored 3 on the first attempt.
        Assert.Contains("analytics: levelComplete levelNumber=1, score=3, attempts=1", Play.output.ToString());
    }

    [Fact]
    public void EnemiesThatReachTheShieldWearItDownUntilThePlayerDies()
    {
        Play.Fresh();
        Play.Enter(1, false);
        int attempts = GameManager.instance.ConsecutiveLevelAttempts;
        ShieldSpherePulse shield = GameObject.Find("ShieldSphere").GetComponent<ShieldSpherePulse>();
        Host.Run(7);
        // Left undefended for seven seconds, the shield is down to 3; frames then run, at most
        // 1500, until it is empty.
        Assert.Equal(3, shield.shieldCapacity);
        for (int frame = 0; frame < 1500 && shield.shieldCapacity > 0; frame++)
            Host.Frame();

        Assert.False(GameManager.instance.PlayerIsAlive);
        Assert.Contains("play: DeathSoundObject", Play.output.ToString());
        Assert.Contains("analytics: playerDeath levelNumber=1, progress=0.6", Play.output.ToString());
        // A death leaves the attempt count as it was at the level's start.
        Assert.Equal(attempts, GameManager.instance.ConsecutiveLevelAttempts);
        GameObject shrinking = Host.activeObjects.First(g => g.tag == "Enemy");
        Example.Look(shrinking.name);
        Assert.True(shrinking.activeSelf);
        // The death message appears only after a delay, within the next second.
        Assert.Null(GameObject.Find("Death Message"));

        int spawned = GameManager.instance.ItemsSpawned;
        Host.Run(1);
        Assert.NotNull(GameObject.Find("Death Message"));
        Host.Run(3);
        // After the death no more enemies spawn, and the remaining ones are gone within three
        // seconds.
        Assert.Equal(spawned, GameManager.instance.ItemsSpawned);
        Assert.DoesNotContain(Host.activeObjects, g => g.tag == "Enemy");
    }

    [Fact]
    public void SoundsFollowTheNearestVisibleEnemiesAndIdleSources()
    {
        Play.Fresh();
        SceneManager manager = Play.Enter(2, false);
        // A short spawn interval brings several enemies up within 1.5 seconds.
        manager.spawnManager.spawnInterval = 0.1f;
        Host.Run(1.5f);
        Transform[] ambient = manager.audioManager.ambientSources;
        Assert.Equal("Enemy 1-1", ambient[0].parent.gameObject.name);
        Assert.Equal("Enemy 1-2", ambient[1].parent.gameObject.name);
        Assert.Equal("Enemy 1-1", manager.audioManager.spawnSoundSources[0].transform.parent.gameObject.name);
        Assert.Equal("Enemy 1-2", manager.audioManager.spawnSoundSources[1].transform.parent.gameObject.name);

        // With Enemy 1-1 hidden, the first ambient source moves to Enemy 1-2, and the second goes
        // back under the AudioManager and is deactivated.
        GameObject.Find("Enemy 1-1").GetComponent<MeshRenderer>().enabled = false;
        Host.Run(0.3f);
        Assert.Equal("Enemy 1-2", ambient[0].parent.gameObject.name);
        Assert.Equal("AudioManager", ambient[1].parent.gameObject.name);
        Assert.False(ambient[1].gameObject.activeSelf);
    }

    [Theory]
    [InlineData(4, 3)]
    [InlineData(3, 2)]
    [InlineData(2, 1)]
    [InlineData(1, 0)]
    public void TheScoreFollowsTheShieldLeft(int shieldLeft, int score)
    {
        Play.Fresh();
        SceneManager manager = Play.Enter(1, false);
        GameObject.Find("ShieldSphere").GetComponent<ShieldSpherePulse>().shieldCapacity = shieldLeft;
        manager.ShowEndOfLevel();
        Assert.Equal(score, GameManager.instance.LevelScores[1]);
    }
}
