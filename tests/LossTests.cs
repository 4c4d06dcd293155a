/*
 * Covers how a round is lost: the loss panel with no video ready, a single loss when two bombs
 * fall in, the revive window's countdown, revive by video, the declined revive purchase and the
 * Android video result codes. Tests that need the revive offer share one setup that drives the
 * hole onto the bombs.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LossTests
{
    /// <summary>Level 1, hole driven onto the bombs until the revive window opens.</summary>
    static Game ReviveOffered(params string[] args)
    {
        var game = new Game(args);
        game.Run("click TapToStart", Game.Right);
        for (int i = 0; i < 100 && !Game.Shown("RewiveWindow"); i++) game.Run("frames 1");
        Assert.True(Game.Shown("RewiveWindow"));
        return game;
    }

    [Fact]
    public void ABombWithNoVideoReadyLosesTheRound()
    {
        using var game = new Game();
        // With no video ready, a bomb goes straight to the loss panel with an error haptic and no
        // revive or no-ads offer.
        var log = game.Run("videoready 0", "click TapToStart", "drag 540 960 540 1030 10", "frames 30", "drag 540 960 800 880 40", "frames 300");
        Assert.Contains("Taptic: notification Error", log);
        Assert.True(Game.Shown("LoseUI"));
        Assert.False(Game.Shown("RewiveWindow") || Game.Shown("BUYNOADS"));
        Assert.Equal("失败", Game.Text("youlose"));
        Assert.Equal("20", Game.Text("LoseScore"));
        Assert.Equal("最佳: 20", Game.Text("LoseBest"));
        // The score of 20 becomes the best, 40% is shown as cleared, the saved score is 0 and one
        // loss is counted.
        Assert.Equal("通过: 40%", Game.Text("LoseCleared"));
        Assert.Equal(0, PlayerPrefs.GetFloat("score"));
        Assert.Equal(1, LevelBased.countlose);
        Assert.True(Game.Shown("Menu"));
        Assert.Equal("menu", Game.Find("Canvas").GetComponent<Animator>().lastTrigger);
    }

    [Fact]
    public void TwoBombsInEndTheRoundOnce()
    {
        using var game = new Game();
        var log = game.Run("click TapToStart", Game.Right, "frames 60");
        // Two bombs in the hole must produce exactly one error notification, and the bomb falls
        // below y -5.
        Assert.Single(Regex.Matches(log, "Taptic: notification Error"));
        Assert.True(Object.FindObjectOfType<BoomBomb>().transform.position.y < -5);
    }

    [Fact]
    public void TheReviveWindowCountsDownToTheLossPanel()
    {
        using var game = ReviveOffered();
        Assert.True(Admins.ads.lose);
        Assert.True(Game.Shown("BuyRevive"));
        Assert.False(Game.Shown("UseRevive") || Game.Shown("OldTitle"));
        Assert.Equal("关闭", Game.Text("Label"));
        // The countdown runs out between frame 195 and frame 205, and only then does the loss
        // panel replace the window.
        game.Run("frames 195");
        Assert.False(Game.Shown("LoseUI"));
        game.Run("frames 10");
        Assert.False(Game.Shown("RewiveWindow"));
        Assert.True(Game.Shown("LoseUI"));
    }

    [Fact]
    public void ReviveShowsTheVideoAndPlaysOnWithTheBombsBlown()
    {
        using var game = ReviveOffered();
        var log = game.Run("click Revive");
        // Revive prints the video request, the success label and the rewarded video in that order.
        // It then clears lose and destroys every BoomBomb.
        Assert.Contains("Activity: showVideo\n成功\nVoodooSauce: rewarded video shown", log);
        Assert.False(Game.Shown("RewiveWindow"));
        Assert.False(Admins.ads.lose);
        Assert.Empty(Object.FindObjectsOfType<BoomBomb>());
        game.Run("frames 250");
        Assert.False(Game.Shown("LoseUI"));
        game.Run(Game.Forward, "frames 10");
        // Play continues: a forward drag moves the hole to positive z.
        Assert.True(Game.Find("Hole").transform.position.z > 0);
    }

    [Fact]
    public void OutsideBb1ReviveRemovesTheBombs()
    {
        // With argument "6", revive removes the Bomb-tagged objects themselves.
        using var game = ReviveOffered("6");
        game.Run("click Revive");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bomb"));
        Assert.False(Admins.ads.lose);
    }

    [Fact]
    public void NoThanksLosesAndBuyReviveIsAnsweredUnpaid()
    {
        using var game = ReviveOffered();
        var log = game.Run("click BuyRevive");
        // The declined purchase stores no revive. NoThanks then loses, and only one loss is
        // counted even after 250 frames.
        Assert.Contains("Process purchase failure. Unrecognized product: com.lantavik.blocksbuster.revives. Reason: PaymentDeclined", log);
        Assert.Equal(0, PlayerPrefs.GetInt("premiumRevive"));
        game.Run("click NoThanks");
        Assert.True(Game.Shown("LoseUI"));
        game.Run("frames 250");
        Assert.Equal(1, LevelBased.countlose);
    }

    [Fact]
    public void AndroidVideoCodes()
    {
        using var game = new Game();
        // Code 1 prints the success label, and code 2 brings no loss panel within 50 frames.
        Assert.Contains("成功", game.Run("video 1"));
        game.Run("video 2", "frames 50");
        Assert.False(Game.Shown("LoseUI"));
        // Code 0 opens the loss panel after more than 20 frames and within 30.
        game.Run("video 0", "frames 20");
        Assert.False(Game.Shown("LoseUI"));
        game.Run("frames 10");
        Assert.True(Game.Shown("LoseUI"));
    }
}
