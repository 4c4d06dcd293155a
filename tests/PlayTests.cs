/*
 * Plays levels from start to finish through the Game harness. The tests check the score, praise
 * texts, the win and lose screens, saved PlayerPrefs and which level comes next. Game.Forward is a
 * ready-made command passed to Run next to frame steps, and the logs from several Run calls are
 * joined so they can be searched together. Some tests set static state before starting, such as
 * LevelBased.level, the AsyncArrays level lists or PlayerPrefs keys. This lets a test choose its
 * starting level without playing through earlier ones.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayTests
{
    [Fact]
    public void SwallowedBlocksScoreTenEach()
    {
        using var game = new Game();
        // Each Run returns only the log of its own commands. That is why the log from the later
        // frames is appended with += before searching.
        var log = game.Run("click TapToStart", Game.Forward);
        Assert.NotNull(Game.Find("Particles(Clone)"));
        log += game.Run("frames 60");
        Assert.Contains("Taptic: impact Light", log);
        Assert.NotNull(Game.Find("plusScore(Clone)"));
        // Five blocks at ten points each give a score of 50. revCount counts the same five blocks.
        Assert.Equal("50", Game.Text("Score"));
        Assert.InRange(Game.Find("Progress").GetComponent<UnityEngine.UI.Image>().fillAmount, 0.9f, 1f);
        Assert.Equal(5, Object.FindObjectOfType<LevelBased>().revCount);
    }

    [Fact]
    public void AStreakShowsAPraiseText()
    {
        using var game = new Game("1");
        game.Run("click TapToStart", "drag 540 960 540 1175 20", "frames 15");
        // Exactly one of the three praise texts must be shown. Assert.Single uses Game.Shown as
        // its predicate.
        Assert.Single(new[] { "Perfect1", "Perfect2", "Perfect3" }, Game.Shown);
        Assert.Equal("PerfectAnimation", Game.Find("Perfect").GetComponent<Animation>().clip);
    }

    [Fact]
    public void TheLastBlockInWinsTheLevel()
    {
        using var game = new Game();
        var log = game.Run("click TapToStart", Game.Forward, "frames 100");
        Assert.Contains("Activity: showInters", log);
        // On a win a Detonator clone appears at z 30. The best score and the current score are
        // both saved as 50.
        Assert.Equal(30, Game.Find("Detonator(Clone)").transform.position.z);
        Assert.Equal("等级 1", Game.Text("LevelNumber"));
        Assert.Equal("50", Game.Text("WinScore"));
        Assert.Equal("最佳: 50", Game.Text("WinBest"));
        Assert.False(Game.Shown("BUYNOADS") || Game.Shown("cleared"));
        Assert.Equal(50, PlayerPrefs.GetFloat("bestScore"));
        Assert.Equal(50, PlayerPrefs.GetFloat("score"));

        // Next shows an interstitial, triggers the camera's play animation and hides NextUI. After
        // 60 frames, level 1 is logged as passed and fakelevel becomes 2, while the score text
        // stays 50.
        log = game.Run("click Next");
        Assert.Contains("interstitial shown", log);
        Assert.Equal("play", Game.Find("Main Camera").GetComponent<Animator>().lastTrigger);
        Assert.False(Game.Shown("NextUI"));
        log = game.Run("frames 60");
        Assert.Contains("Level Passed Level=1", log);
        Assert.NotNull(Game.Find("Detonator(Clone)"));
        Assert.Equal("50", Game.Text("Score"));
        Assert.Equal(2, PlayerPrefs.GetInt("fakelevel"));
    }

    [Theory]
    [InlineData("0")]
    [InlineData("2")]
    public void TheLastOfFourLearnLevelsPreviewsTheFirstNormalLevel(string version)
    {
        using var game = new Game(version);
        var lists = AsyncArrays.async;
        // There are four learn levels and the level is set to 3, so this is the last learn level.
        // The object at z 30 must then be the first entry of the normal list: levelsBB1 for
        // version 0 and levelsBB3 for version 2.
        lists.learnLevelsBB1 = lists.learnLevelsBB3 = new[] { "Blocks", "Blocks", "Blocks", "Blocks" };
        LevelBased.level = 3;
        PlayerPrefs.SetInt("level", 3);
        PlayerPrefs.SetInt("fakeLevel2", 4);
        game.Run("click TapToStart", Game.Forward, "frames 100");
        Assert.True(Game.Shown("NextUI"));
        var first = version == "0" ? lists.levelsBB1[0] : lists.levelsBB3[0];
        Assert.Contains(Object.FindObjectsOfType<LevelInfo>(), l => l.name == first + "(Clone)" && l.transform.position.z == 30);
    }

    [Fact]
    public void AQuickDragStillCountsWhatFellIn()
    {
        using var game = new Game();
        game.Run("click TapToStart", "drag 540 900 540 1500 40", "frames 200");
        Assert.True(Game.Shown("NextUI"));
        Assert.Equal("50", Game.Text("WinScore"));
    }

    [Fact]
    public void NinthLevelAndBb2SkipThePreviewAndTheCameraMove()
    {
        using var game = new Game();
        // After eight Space presses the win leaves no Detonator clone. Next then loads build index
        // 3 and resets LevelBased.level to 0.
        game.Run(Enumerable.Repeat("key Space", 8).Append("click TapToStart").Append(Game.Forward).Append("frames 100").ToArray());
        Assert.Null(Game.Find("Detonator(Clone)"));
        game.Run("click Next", "frames 1");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(0, LevelBased.level);

        // In version 1 only one LevelInfo exists after the win, so nothing is placed ahead as a
        // preview.
        using var bb2 = new Game("1");
        bb2.Run("click TapToStart", "drag 540 960 540 1175 20", "frames 100");
        Assert.True(Game.Shown("NextUI"));
        Assert.Single(Object.FindObjectsOfType<LevelInfo>());
        bb2.Run("click Next", "frames 1");
        Assert.Equal(2, PlayerPrefs.GetInt("fakelevel"));
    }

    [Fact]
    public void ACoinAddsACrystalSavedAtOnce()
    {
        using var game = new Game();
        // One coin is collected within 30 frames. The crystal count is written to PlayerPrefs
        // right away and fires the anim trigger.
        game.Run("click TapToStart", Game.Forward, "frames 30");
        Assert.Equal("1", Game.Text("Crystals"));
        Assert.Equal(1, PlayerPrefs.GetInt("crystals"));
        Assert.Equal("anim", Game.Find("Crystals").GetComponent<Animator>().lastTrigger);
    }

    [Fact]
    public void AWinNeedsNoLossUnderWay()
    {
        using var game = new Game();
        game.Run("click TapToStart", Game.Forward);
        // PMSStarter is called after the blocks are pushed but before the frames run. The loss
        // then wins out: LoseUI shows and NextUI stays hidden.
        Object.FindObjectOfType<LevelBased>().PMSStarter();
        game.Run("frames 100");
        Assert.False(Game.Shown("NextUI"));
        Assert.True(Game.Shown("LoseUI"));
    }
}
