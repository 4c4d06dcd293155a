using Xunit;

public class StartTests
{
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
}
