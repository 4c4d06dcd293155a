/*
 * Checks the state right after a game is built. This covers the show command's screen dump, the
 * consent and cross-promo flags, the first level's blocks and the saved fakeLevel2. The Game
 * constructor takes nothing, a saved version string, or an action. The action is used here to set
 * gdprApplies. The version string decides GameController's version value and the camera, meshes,
 * hole and objects that go with it.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheStartUIAndLoadsLevelOne()
    {
        using var game = new Game();
        var screen = game.Run("show");
        // Each entry is checked as a substring of the show output, so extra lines and their order
        // do not affect the test.
        foreach (var line in new[] { "Level (1): 点击开始游戏", "LevelStart: 等级 1", "ScoreStart: 0", "Crystals: 0", "LevelCurrent: 1",
            "LevelNext: 2", "One [worldCurrent]", "Two [worldClosed]", "SoundButton [soundOn]", "VibroButton [vibroOn]", "Player pieces: 5" })
            Assert.Contains(line, screen);
        Assert.False(Game.Shown("Consent"));
        Assert.False(Game.Shown("Extra1"));
        Assert.True(VoodooSauce.crossPromoShown);
        Assert.Contains("game started", VoodooSauce.events);
        Assert.NotNull(Game.Find("Blocks(Clone)"));
        Assert.True(Admins.ads.sound && Admins.ads.vibro && Admins.ads.pulse);
        Assert.Equal(1, PlayerPrefs.GetInt("fakeLevel2"));
    }

    [Fact]
    public void ConsentPanelStaysWhereGdprApplies()
    {
        using var game = new Game(() => VoodooSauce.gdprApplies = true);
        Assert.True(Game.Shown("Consent"));
    }

    [Theory]
    [InlineData(null, Vers.bb1)]
    [InlineData("1", Vers.bb2)]
    [InlineData("2", Vers.bb1ControldAndLevels)]
    [InlineData("3", Vers.bb1)]
    [InlineData("4", Vers.bb1ControldAndLevels)]
    [InlineData("5", Vers.bb1Closed)]
    [InlineData("6", Vers.bb1Big)]
    public void SavedVersionChoosesTheGameVersion(string v, Vers expected)
    {
        using var game = v == null ? new Game() : new Game(v);
        Assert.Equal(expected, GameController.gameController.version);
    }

    [Fact]
    public void Bb2PlacesTheCameraSwapsThePlaneAndHidesBb1()
    {
        using var game = new Game("1");
        // Positions are compared as Vector3 text, which has two decimals, so tiny float
        // differences do not fail the check.
        Assert.Equal("(0.00, 15.70, -13.29)", Game.Find("Main Camera").transform.position.ToString());
        Assert.False(Game.Find("Main Camera").GetComponent<Animator>().enabled);
        Assert.Equal("bb2Plane Instance", Game.Find("Platform").GetComponent<MeshFilter>().mesh.name);
        Assert.False(RenderSettings.fog);
        Assert.False(Game.Shown("bb1"));
        Assert.True(Game.Shown("bb2"));
        Assert.NotNull(Game.Find("Dense(Clone)"));
    }

    [Fact]
    public void Version4ReframesTheCameraAndGoMeshes()
    {
        using var game = new Game("4");
        Assert.Equal(61, Camera.main.fieldOfView);
        Assert.Equal("(0.00, 4.66, -6.30)", Game.Find("CameraRig").transform.localPosition.ToString());
        Assert.Equal("goShared Instance", Game.Find("goMesh2").GetComponent<MeshFilter>().mesh.name);
        Assert.False(Game.Shown("bb2"));
    }

    [Fact]
    public void ClosedVersionUsesTheClosedHoleWithoutPulse()
    {
        using var game = new Game("5");
        // Version 5 shows the closed hole instead of the split one and turns pulse off, so no
        // PulseVisual object is created.
        Assert.True(Game.Shown("HoleClosed"));
        Assert.False(Game.Shown("HoleApart"));
        Assert.False(Admins.ads.pulse);
        Assert.Null(Game.Find("PulseVisual"));
    }
}
