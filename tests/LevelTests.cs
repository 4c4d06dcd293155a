/*
 * Walks the level counters through their transitions: next level, the switch from learn levels to
 * normal ones, wrapping at the ends, going back, restart and restart after a loss, and resetting
 * progress. Each step is a key or a click on a fresh Game, and the results are read from
 * LevelBased statics, PlayerPrefs keys and the SDK's recorded events.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Builds N next-level presses, for example Spaces(3) gives three "key Space" commands.
    /// </summary>
    static string[] Spaces(int count) => Enumerable.Repeat("key Space", count).ToArray();

    [Fact]
    public void NextLevelAdvancesTheCountersAndReportsIt()
    {
        using var game = new Game();
        var log = game.Run("key Space", "key I");
        Assert.Contains("WORLD: 0 fakeLevel: 2 level 1", log);
        Assert.Contains("Level Passed Level=1", VoodooSauce.events);
        Assert.Contains("game finished, complete=True score=0", VoodooSauce.events);
        Assert.Equal(2, PlayerPrefs.GetInt("fakeLevel2"));
        Assert.NotNull(Game.Find("Detonator(Clone)"));
        Assert.False(Game.Shown("StartUI"));
    }

    [Fact]
    public void LearnLevelsGiveWayToNormalLevelsAtTheLearnCount()
    {
        using var game = new Game();
        game.Run(Spaces(8));
        // Eight presses stay within the learn levels, and plusScene is not yet written.
        Assert.Equal(8, LevelBased.level);
        Assert.False(PlayerPrefs.HasKey("plusScene"));
        game.Run("key Space", "frames 1");
        // The ninth press switches to normal levels: level goes back to 0, studyCount becomes 9
        // and the scene keys are set to 1. Nine more presses bring level to 9 and scene2 to 2.
        Assert.Equal(0, LevelBased.level);
        Assert.Equal(9, LevelBased.studyCount);
        Assert.Equal(1, PlayerPrefs.GetInt("plusScene"));
        Assert.Equal(1, PlayerPrefs.GetInt("scene"));
        Assert.Equal(1, PlayerPrefs.GetInt("scene2"));
        Assert.NotNull(Game.Find("Detonator(Clone)"));
        game.Run(Spaces(9));
        Assert.Equal(9, LevelBased.level);
        Assert.Equal(2, PlayerPrefs.GetInt("scene2"));
    }

    [Fact]
    public void SceneTwoAndTheLevelWrapAtTheirEnds()
    {
        using var game = new Game();
        game.Run(Spaces(9));
        // H and a reload jump to level 110, with fakelevel 120, so the end of the range can be
        // reached quickly.
        game.Run("key H", "key R", "frames 1");
        Assert.Equal(110, LevelBased.level);
        Assert.Equal(120, PlayerPrefs.GetInt("fakelevel"));
        game.Run(Spaces(7));
        // Seven more presses take scene to 14 and wrap scene2 back to 0.
        Assert.Equal(14, PlayerPrefs.GetInt("scene"));
        Assert.Equal(0, PlayerPrefs.GetInt("scene2"));
        game.Run("key Space");
        Assert.Equal(118, LevelBased.level);
        Admins.ads.RestartNext2();
        // RestartNext2 moves one level ahead, from 118 to 119.
        Assert.Equal(119, LevelBased.level);
        LevelBased.level = 118;
        Admins.ads.RestartNext();
        // From level 118, RestartNext wraps the saved level to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void PreviousLevelStopsAtZero()
    {
        using var game = new Game();
        game.Run("click Previous", "frames 1", "click Previous");
        // Going back from the first level keeps level at 0, but both fake-level keys drop to -1.
        Assert.Equal(0, LevelBased.level);
        Assert.Equal(-1, PlayerPrefs.GetInt("fakelevel"));
        Assert.Equal(-1, PlayerPrefs.GetInt("fakeLevel2"));
    }

    [Fact]
    public void RestartShowsTheStartUIAndOutsideVersion0GoesToScene3()
    {
        using var game = new Game();
        // "video 0" followed by 30 frames brings up the loss. Restart then shows the start UI,
        // staying in scene 0.
        game.Run("video 0", "frames 30", "click Restart");
        Assert.True(Game.Shown("StartUI"));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        using var v2 = new Game("2");
        // With argument "2", Restart loads scene 3 and the crystal earned with M is still shown.
        v2.Run("key M", "video 0", "frames 30", "click Restart", "frames 1");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Game.Shown("StartUI"));
        Assert.Equal("1", Game.Text("Crystals"));
    }

    [Fact]
    public void RestartLosePlaysTheSameLevelWithoutTheStartUI()
    {
        using var game = new Game();
        var log = game.Run("key Space", "video 0", "frames 30", "click RestartLose", "frames 1");
        // RestartLose shows an interstitial and replays the same level (fakelevel 2) directly,
        // with neither the start UI nor the loss panel.
        Assert.Contains("interstitial shown", log);
        Assert.False(Game.Shown("StartUI") || Game.Shown("LoseUI"));
        Assert.NotNull(Game.Find("Detonator(Clone)"));
        Assert.Equal(2, PlayerPrefs.GetInt("fakelevel"));
    }

    [Fact]
    public void ResetProgressErasesAllSavedData()
    {
        using var game = new Game("2");
        game.Run("key M", "key Space", "click ResetProgress", "frames 1");
        Assert.Equal(0, LevelBased.level);
        Assert.Equal(1, PlayerPrefs.GetInt("fakelevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("crystals"));
        Assert.False(PlayerPrefs.HasKey("v"));
        // Reset deletes the "v" key and zeroes the crystals, leaving level 0, fakelevel 1 and the
        // label "1".
        Assert.Equal("1", Game.Text("LevelCurrent"));
    }
}
