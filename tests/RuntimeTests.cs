/*
 * Tests the pooled game object cache, which the constructor clears with DoInit and then
 * DoDestroy(false) before each test.
 */
using Xunit;

public class RuntimeTests
{
    public RuntimeTests()
    {
        LogicGOCache.instance.DoInit();
        LogicGOCache.instance.DoDestroy(false);
    }

    [Fact]
    public void GOCache_TakesATimedObjectBackOnceItsLifeRunsOutAndHandsItOutAgainOnlyForItsId()
    {
        GOInfo blast = LogicGOCache.instance.GetGOInfoIns(5, 1f);
        GOInfo model = LogicGOCache.instance.GetGOInfoIns(16);

        // Steps of 0.6 and then 1.2 seconds fall on each side of the one second life given to id
        // 5; id 16 has no life and stays out.
        LogicGOCache.instance.DoUpdate(0.6f);
        Assert.True(blast.mGO.activeSelf);
        LogicGOCache.instance.DoUpdate(0.6f);
        Assert.False(blast.mGO.activeSelf);
        Assert.True(model.mGO.activeSelf);

        Assert.NotSame(blast, LogicGOCache.instance.GetGOInfoIns(19));
        GOInfo again = LogicGOCache.instance.GetGOInfoIns(5);
        Assert.Same(blast, again);
        Assert.True(again.mGO.activeSelf);
    }
}
