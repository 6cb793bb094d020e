using UnityEngine;
using Xunit;

public class LevelSmokeTests
{
    [Fact]
    public void PlayerAppearsAtTheStartPoint()
    {
        GameObject player = Play.Level(0, 0);
        Assert.NotNull(player);
        Assert.Equal(4f, player.transform.position.x, 1);
    }
}
