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
        List<GameObject> made = new List<GameObject>();
        for (int z = 0; z < 3; z++)
        {
            foreach (SpaceSubdivisionData.SubdivisionElement e in Grid.GetRegion(1, z).Elements)
            {
                made.Add(e.Instance);
            }
        }
        Run(TakeOff + "\nwait 30");
        Assert.Contains("scenery: 8 streamed", Show()); // at z 2027: rows 3 and 4 only
        for (int z = 0; z < 5; z++)
        {
            foreach (SpaceSubdivisionData.SubdivisionElement e in Grid.GetRegion(1, z).Elements)
            {
                Assert.Equal(z >= 3, e.Instance != null && e.Instance.transform.position == e.Position);
                Assert.True(e.Instance == null || made.Contains(e.Instance)); // the trees left behind, reused
            }
        }
    }
}
