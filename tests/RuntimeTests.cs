using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuntimeTests
{
    public RuntimeTests()
    {
        LogicGOCache.instance.DoInit();
        LogicGOCache.instance.DoDestroy(false);
    }

    [Fact]
    public void GOCache_HandsBackTheSameGOInfoForAnIdAfterDelGOIns()
    {
        GOInfo coin = LogicGOCache.instance.GetGOInfoIns(19);
        LogicGOCache.instance.DelGOIns(coin);
        Assert.False(coin.mGO.activeSelf);

        GOInfo chest = LogicGOCache.instance.GetGOInfoIns(91);
        Assert.NotSame(coin, chest);
        GOInfo again = LogicGOCache.instance.GetGOInfoIns(19);
        Assert.Same(coin, again);
        Assert.True(again.mGO.activeSelf);
        Assert.Equal(19, again.mGOResId);
    }

    [Fact]
    public void GOCache_DoUpdateReturnsATimedObjectOnceItsLifeRunsOut()
    {
        GOInfo blast = LogicGOCache.instance.GetGOInfoIns(5, 1f);
        GOInfo model = LogicGOCache.instance.GetGOInfoIns(16);

        Assert.Empty(LogicGOCache.instance.DoUpdate(0.6f));
        List<GOInfo> expired = LogicGOCache.instance.DoUpdate(0.6f);

        Assert.Equal(new[] { blast }, expired);
        Assert.False(blast.mGO.activeSelf);
        Assert.True(model.mGO.activeSelf);
        Assert.Same(blast, LogicGOCache.instance.GetGOInfoIns(5));
    }
}
