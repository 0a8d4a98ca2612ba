using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StreamingTests : GameTest
{
    // The first level's grid: 3 x 5 cells of 600 m from (-900, -600), 4 trees a row of cells.
    private static SpaceSubdivisionData Grid { get { return Resources.Load<SpaceSubdivisionData>("Scenery/R0L0"); } }

    [Fact]
    public void WithTerrainDetailFlyingStreamsTheTreesAroundThePlaneTenAFrame()
    {
        Start();
        Tap("HomeUIController.MissionSelect");
        Wait(7f);
        Assert.Contains("scenery: 0 streamed", Show()); // the default device has terrain detail off
        Program.Execute(new[] { "quality", "2" }); // one frame: 10 of the 12 trees around
        Assert.Equal(10, SceneGameObjectPool.Pool.Count);
        Wait(Program.Step);
        Assert.Equal(12, SceneGameObjectPool.Pool.Count);
        foreach (string line in "slide HudScreen._throttleBar 1|wait 6|tilt 0 0.5 -1|wait 7|tilt 0 0 -1|wait 30".Split('|'))
        {
            Program.Execute(line.Split(' '));
        }
        Assert.Contains("scenery: 8 streamed", Show()); // at z 2027: rows 3 and 4 only
        for (int z = 0; z < 5; z++)
        {
            foreach (SpaceSubdivisionData.SubdivisionElement e in Grid.GetRegion(1, z).Elements)
            {
                Assert.Equal(z >= 3, e.Instance != null && e.Instance.transform.position == e.Position);
            }
        }
    }

    [Fact]
    public void TheRegionsAroundStopAtTheGridsEdgesAndAChangeIsToldOnce()
    {
        SpaceSubdivisionNavigator navigator = new SpaceSubdivisionNavigator(Grid);
        int changes = 0;
        navigator.EventRegionsChanged += delegate { changes++; };
        List<SpaceSubdivisionData.SubdivisionRegion> around = null;
        navigator.UpdateSurroundingRegions(new Vector3(-850f, 0f, -550f), 1, ref around);
        Assert.Equal(new[] { Grid.GetRegion(0, 0), Grid.GetRegion(1, 0), Grid.GetRegion(0, 1), Grid.GetRegion(1, 1) }, around);
        navigator.UpdateSurroundingRegions(new Vector3(-400f, 90f, -100f), 1, ref around);
        Assert.Equal(1, changes);
        navigator.UpdateSurroundingRegions(new Vector3(0f, 0f, 2300f), 2, ref around);
        Assert.Equal(new[] { Grid.GetRegion(0, 2), Grid.GetRegion(2, 4) }, new[] { around[0], around[8] });
        navigator.UpdateSurroundingRegions(new Vector3(0f, 0f, 4000f), 1, ref around);
        Assert.Empty(around);
        Assert.Equal(3, changes);
    }

    [Fact]
    public void ThePoolReusesAReturnedCopyForItsPrefabAfterItsDelay()
    {
        Start();
        SceneGameObjectPool pool = SceneGameObjectPool.Pool;
        GameObject tree = Resources.Load<GameObject>("Scenery/Tree");
        GameObject copy = (GameObject)pool.Instantiate(tree, Vector3.zero, Quaternion.identity);
        pool.Destroy(copy, 0f);
        Assert.False(copy.activeSelf);
        Assert.NotSame(copy, pool.Instantiate(new GameObject("Rock"), Vector3.zero, Quaternion.identity));
        Assert.Same(copy, pool.Instantiate(tree, Vector3.one, Quaternion.identity));
        Assert.True(copy.activeSelf && copy.transform.position == Vector3.one);
        pool.Destroy(copy, 1f);
        Assert.NotSame(copy, pool.Instantiate(tree, Vector3.zero, Quaternion.identity));
        Wait(1.1f);
        Assert.Same(copy, pool.Instantiate(tree, Vector3.zero, Quaternion.identity));
    }
}
