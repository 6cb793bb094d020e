/*
 * Checks EasingCore curve values: OutBounce runs from 0 to 1 with 0.71875 at half, InQuad squares
 * 0.5, and an unknown Ease returns its input.
 */
using EasingCore;
using Xunit;

public class EasingTests
{
    [Fact]
    public void CurvesRunFromZeroToOneWithTheirOwnMiddle()
    {
        EasingFunction bounce = Easing.Get(Ease.OutBounce);
        Assert.Equal(0f, bounce(0f), 3);
        Assert.Equal(1f, bounce(1f), 3);
        Assert.Equal(0.71875f, bounce(0.5f), 3);
        Assert.Equal(0.25f, Easing.Get(Ease.InQuad)(0.5f), 3);
        Assert.Equal(0.3f, Easing.Get((Ease)999)(0.3f), 3);
    }
}
