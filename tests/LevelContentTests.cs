/*
 * Checks level objects as they behave in play: the detonator's waypoint loop, the closed hole
 * started with argument "5", the magnet fever, bomb and power-piece visuals, platform motion and
 * block painting. Each test starts a fresh Game, advancing with "key Space" and stepping frames,
 * then reads tagged objects and the Admins state. A second Game inside a test replaces the first,
 * because its constructor resets every static.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelContentTests
{
    /// <summary>
    /// Returns only active objects carrying the tag, so a destroyed piece drops out of the count.
    /// </summary>
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    [Fact]
    public void TheDetonatorLoopsItsWaypointsAndBlowsTheBombsInTheHole()
    {
        using var game = new Game();
        game.Run("key Space", "frames 1");
        var detonator = Object.FindObjectOfType<DetonatorControl>();
        Assert.Equal(5, detonator.points.Length);
        // The loop passes once the index goes from 4 straight to 1. This shows the detonator
        // returns to point 1, not point 0, after its last point, and it must do so within 1200
        // frames.
        int lastIndex = 1;
        bool looped = false;
        for (int i = 0; i < 1200 && !looped; i++)
        {
            game.Run("frames 1");
            looped = lastIndex == 4 && detonator.pointIndex == 1;
            lastIndex = detonator.pointIndex;
        }
        Assert.True(looped);

        using var again = new Game();
        // Dragging the hole down over the detonator level has to end the detonator run and leave
        // no BoomBomb alive.
        again.Run("key Space", "click TapToStart", "drag 540 960 540 1300 20");
        Assert.False(Admins.ads.detonatorRun);
        Assert.Empty(Object.FindObjectsOfType<BoomBomb>());
    }

    [Fact]
    public void ClosedHoleCountsPiecesAsTheyEnterAndWinsWhenNoneAreLeft()
    {
        using var game = new Game("5");
        game.Run("click TapToStart", Game.Forward);
        // The forward run scores 50, and every piece already inside the hole is scaled to 0.88.
        Assert.Equal("50", Game.Text("Score"));
        Assert.All(Tagged("PlayerInside"), p => Assert.Equal(0.88f, p.transform.localScale.x, 3));
        game.Run("frames 100");
        Assert.True(Game.Shown("NextUI"));
        Assert.Equal(5, Tagged("PlayerInside").Length);
        // After 100 frames the level is won with the five pieces kept, resting between y -4 and 0.
        Assert.All(Tagged("PlayerInside"), p => Assert.InRange(p.transform.position.y, -4, 0));
    }

    [Fact]
    public void ClosedHoleKeeps120PiecesAtMost()
    {
        using var game = new Game("5");
        game.Run("key Space", "click TapToStart", "drag 540 960 540 1175 20", "frames 5");
        // The drag pulls in more pieces than the hole keeps, and 120 remain tagged PlayerInside.
        Assert.Equal(120, Tagged("PlayerInside").Length);
        game.Run("frames 60");
        Assert.True(Game.Shown("NextUI"));
    }

    [Fact]
    public void ABombInTheClosedHoleThrowsThePiecesUpThenLoses()
    {
        using var game = new Game("5");
        // The first drag and pause collect pieces. The second drag steers onto a bomb, which
        // throws two of them out.
        game.Run("click TapToStart", "drag 540 960 540 1030 10", "frames 30", "drag 540 960 700 880 30", "frames 60");
        var thrown = Tagged("Destoyed");
        // The thrown pieces carry the tag spelled "Destoyed" and a CubeScaller. After the loss
        // they must have shrunk below half size.
        Assert.Equal(2, thrown.Length);
        Assert.All(thrown, p => Assert.NotNull(p.GetComponent<CubeScaller>()));
        game.Run("frames 60");
        Assert.True(Game.Shown("LoseUI"));
        Assert.All(thrown, p => Assert.True(p.transform.localScale.x < 0.5f));
    }

    [Fact]
    public void MoreThanFiftyQuickPickupsTurnOnTheFever()
    {
        using var game = new Game("1");
        var magnet = Game.Find("Magnite").transform;
        game.Run("click TapToStart", "drag 540 960 540 1175 20", "frames 10");
        // A long downward drag gives more than fifty quick pickups: the magnet grows to 1.9 and
        // its particles show.
        Assert.Equal(1.9f, magnet.localScale.x);
        Assert.True(Game.Shown("MagnetParticles"));
        bool flickered = false;
        // Run is never null, so this steps one frame and then samples the Fever object. The test
        // only needs Fever to appear in at least one of 100 frames.
        for (int i = 0; i < 100; i++) flickered |= game.Run("frames 1") != null && Game.Shown("Fever");
        Assert.True(flickered);
        game.Run("frames 160");
        // 160 frames later the magnet is back to its normal 1.3.
        Assert.Equal(1.3f, magnet.localScale.x);

        using var few = new Game("1");
        // A forward run on the next level collects too few pieces, so the magnet stays at 1.3.
        few.Run("key Space", "click TapToStart", Game.Forward, "frames 60");
        Assert.Equal(1.3f, Game.Find("Magnite").transform.localScale.x);
    }

    [Fact]
    public void BombsPulseByTheirMeshAndThePowerPieceGetsAnOutlineOnly()
    {
        using var game = new Game();
        game.Run("frames 1");
        var bomb = Tagged("Bomb")[0];
        // The outline is the bomb's last child: a transparent mesh that casts no shadow.
        var outline = bomb.transform.GetChild(bomb.transform.childCount - 1).GetComponent<MeshRenderer>();
        Assert.Equal("bombTransparent", outline.material.name);
        Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.Off, outline.shadowCastingMode);
        Assert.NotNull(bomb.transform.GetComponentsInChildren<ParticleSystem>().Single(p => p.name == "boomwave(Clone)"));
        var sphere = bomb.GetComponentsInChildren<MeshRenderer>().Single(r => r.name == "sphere(Clone)").transform;
        game.Run("frames 20");
        // While left in place for 20 frames, the bomb's pulse sphere stays at scale 0.
        Assert.Equal(0, sphere.localScale.x);
        bomb.transform.position += new Vector3(0, 0, 2);
        game.Run("frames 20");
        // Moved 2 units along z, the bomb has a mass of 50 and its sphere has grown, so the pulse
        // follows the bomb's situation, not a timer alone.
        Assert.Equal(50, bomb.GetComponent<Rigidbody>().mass);
        Assert.True(sphere.localScale.x > 0);

        game.Run("key Space", "frames 1");
        var power = Tagged("power")[0];
        Assert.Equal("detonatorTransparent", power.GetComponentsInChildren<MeshRenderer>().Last().material.name);
        // The power piece on the next level gets the detonator outline but no pulse sphere.
        Assert.DoesNotContain(power.GetComponentsInChildren<MeshRenderer>(), r => r.name == "sphere(Clone)");
    }

    [Fact]
    public void TheLevelTurnsAndMovesThePlatform()
    {
        using var game = new Game();
        game.Run("key Space", "frames 50");
        var platform = Game.Find("Platform").transform;
        Assert.NotEqual(1, platform.rotation.w, 3);
        Assert.Equal(Game.Find("InvRot").transform.rotation.y, platform.rotation.y, 0.01);
        // The platform's z follows PingPong with a period of 2, computed from the time 0.02 s
        // earlier, and its yaw matches InvRot.
        Assert.Equal(Mathf.PingPong(Time.time - 0.02f, 2), platform.position.z, 0.03);
    }

    [Fact]
    public void BlocksArePaintedFromAdminsMaterialsAndKeepThemOnReload()
    {
        using var game = new Game();
        string Colours() => string.Join(",", Tagged("Player").Select(p => p.GetComponent<MeshRenderer>().material.name));
        var colours = Colours();
        // Each block's material must come from Admins.ads.blocksMaterial, and a reload must
        // repaint the same sequence.
        Assert.All(Tagged("Player"), p => Assert.Contains(p.GetComponent<MeshRenderer>().material, Admins.ads.blocksMaterial));
        game.Run("key R", "frames 1");
        Assert.Equal(colours, Colours());
        game.Run("key Space");
        // Space clears Admins.arr immediately. One frame later the bonus level paints every block
        // "cube" and plays the Bonus animation.
        Assert.Null(Admins.arr);
        game.Run("frames 1");
        Assert.All(Tagged("Player"), p => Assert.Equal("cube", p.GetComponent<MeshRenderer>().material.name));
        Assert.Equal("奖励关卡", Game.Text("BonusText"));
        Assert.True(Game.Find("Bonus").GetComponent<Animation>().isPlaying);

        // Started with argument "1", every block is pink.
        using var bb2 = new Game("1");
        Assert.All(Tagged("Player"), p => Assert.Equal("pink", p.GetComponent<MeshRenderer>().material.name));
    }
}
