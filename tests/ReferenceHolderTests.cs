/*
 * Checks that LevelControler.Instance and LevelSelectControler.Instance are null when none exist,
 * then return the first one created, even after a second LevelControler is added.
 */
using UnityEngine;
using Xunit;

public class ReferenceHolderTests : EngineTest
{
    [Fact]
    public void InstanceIsNullWhileNoneThenTheOneInTheScene()
    {
        Assert.Null(LevelControler.Instance);
        Assert.Null(LevelSelectControler.Instance);

        LevelControler gameplay = new GameObject("Gameplay").AddComponent<LevelControler>();
        LevelSelectControler menu = new GameObject("Menu").AddComponent<LevelSelectControler>();
        new GameObject("Second gameplay").AddComponent<LevelControler>();

        Assert.Same(gameplay, LevelControler.Instance);
        Assert.Same(menu, LevelSelectControler.Instance);
    }
}
