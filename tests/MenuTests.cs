/*
 * Drives the menu through the Game harness. Each test builds a fresh game in a using block and
 * feeds it text commands through Run. It then checks which objects are shown, what the log
 * returned by Run says, and the static flags on Admins.ads and VoodooSauce. The tests cover the
 * page arrows, the Play load screen, TapToStart with its side buttons, and malformed commands.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void ArrowsTurnThePagesAndShowOrHideThemselves()
    {
        using var game = new Game();
        // On the first page the left arrow is hidden. Two RightArrow clicks reach a page with no
        // right arrow, and two LeftArrow clicks come back to the page with no left arrow.
        Assert.False(Game.Shown("LeftArrow"));
        game.Run("click RightArrow");
        Assert.True(Game.Shown("LeftArrow"));
        game.Run("click RightArrow");
        Assert.False(Game.Shown("RightArrow"));
        game.Run("click LeftArrow", "click LeftArrow");
        Assert.True(Game.Shown("RightArrow"));
        Assert.False(Game.Shown("LeftArrow"));
    }

    [Fact]
    public void PlayShowsTheLoadScreenAndLoadsScene1()
    {
        using var game = new Game();
        game.Run("click Play");
        Assert.True(Game.Shown("LoadScreen"));
        // After two frames the load bar must be only partly filled, neither empty nor full. Three
        // more frames must finish loading build index 1.
        game.Run("frames 2");
        Assert.InRange(Game.Find("LoadBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 0.001f, 0.9f);
        game.Run("frames 3");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Game.Shown("StartUI"));
    }

    [Fact]
    public void TapToStartLetsTheHoleMoveAndHidesTheMenus()
    {
        using var game = new Game();
        game.Run("click TapToStart");
        Assert.True(Admins.ads.move);
        Assert.False(VoodooSauce.crossPromoShown);
        Assert.False(Game.Shown("StartUI") || Game.Shown("Menu") || Game.Shown("bg"));
        game.Run("click Home");
        Assert.True(Game.Shown("Menu") && Game.Shown("bg"));
        game.Run("click StartUI", "click ShowCross");
        Assert.True(Game.Shown("StartUI") && VoodooSauce.crossPromoShown);
        Assert.Contains("cross-promo hidden", game.Run("click HideCross"));
        Assert.Contains("AudioSource Main Camera: play", game.Run("click SoundPlay"));
    }

    [Fact]
    public void SlipsAreRefusedWithAMessage()
    {
        using var game = new Game();
        // Run reports bad input in its returned text. An unknown button is named, and an unknown
        // verb or a wrong argument count lists the commands.
        Assert.Contains("No button Next", game.Run("click Next"));
        Assert.Contains("commands:", game.Run("jump 3"));
        Assert.Contains("commands:", game.Run("key Q"));
        Assert.Contains("commands:", game.Run("drag 1 2"));
    }
}
