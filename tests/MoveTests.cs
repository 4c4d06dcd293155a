/*
 * Checks where the hole ends up after drag commands, across game versions. The default version
 * bounds the hole with an ellipse, version 5 with a rectangle and version 1 with a ring. Movement
 * starts only after TapToStart and stops after a loss or a win.
 */
using UnityEngine;
using Xunit;

public class MoveTests
{
    /// <summary>
    /// The position is read again on each access, so each assertion sees where the hole is at that
    /// moment.
    /// </summary>
    static Vector3 Hole => Game.Find("Hole").transform.position;

    [Fact]
    public void DragMovesTheHoleOnlyAfterTapToStart()
    {
        using var game = new Game();
        game.Run("drag 540 960 800 1200 20");
        // Before TapToStart the drag is ignored and the hole keeps its starting z of -4.
        Assert.Equal(-4, Hole.z);
        game.Run("click TapToStart", "drag 540 960 700 1100 20", "frames 20");
        Assert.True(Hole.x > 2 && Hole.z > -2);
    }

    [Fact]
    public void Bb1KeepsTheHoleInsideTheBordersEllipse()
    {
        using var game = new Game();
        game.Run("click TapToStart", "drag 540 960 0 960 60", "frames 30");
        var target = Game.Find("HoleTarget").transform.position;
        // x*x/16 + z*z/49 equals 1 on the ellipse with half-axes 4 on x and 7 on z. A long drag to
        // the left must leave the target between 0.9 and 1, which is on the edge or just inside
        // it.
        Assert.InRange(target.x * target.x / 16 + target.z * target.z / 49, 0.9f, 1f);
    }

    [Fact]
    public void TheBordersStayPutWhileThePlatformTurns()
    {
        using var game = new Game();
        // Space is pressed and 150 frames pass before the drag. The hole must still stop between x
        // -3.5 and -3.
        game.Run("key Space", "click TapToStart", "frames 150", "drag 540 960 80 960 40");
        Assert.InRange(Hole.x, -3.5f, -3f);
    }

    [Fact]
    public void OtherVersionsKeepTheHoleInsideTheRectangle()
    {
        using var game = new Game("5");
        game.Run("click TapToStart", "drag 540 960 0 960 60", "drag 540 960 540 1900 60", "frames 30");
        Assert.InRange(Hole.x, -4.01f, -3.6f);
        Assert.InRange(Hole.z, 4.6f, 5f);
    }

    [Fact]
    public void TheRingHoldsTheHoleWhereItCrossedRingIn()
    {
        using var game = new Game("1");
        game.Run("click TapToStart", "drag 200 960 200 1800 80", "frames 30");
        Assert.InRange(Hole.z, 1.5f, 3.5f);
    }

    [Fact]
    public void NoMoveAfterALossOrAWin()
    {
        using var game = new Game();
        // After video 0 and 30 frames the drag does nothing. After the win from Game.Forward, a
        // later drag leaves z unchanged.
        game.Run("click TapToStart", "video 0", "frames 30", "drag 540 960 540 1300 20");
        Assert.Equal(-4, Hole.z);
        using var again = new Game();
        again.Run("click TapToStart", Game.Forward, "frames 100");
        var z = Hole.z;
        again.Run("drag 540 960 540 600 20");
        Assert.Equal(z, Hole.z);
    }
}
