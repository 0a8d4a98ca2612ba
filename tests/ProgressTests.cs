/*
 * Drives whole-game scenarios through the GameTest helpers: Start, then Win on level resources and
 * OpenMissionSelect. It checks region unlocking, star rewards and which region or level counts as
 * Top.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void ARegionThatNeedsALevelIgnoresStarsAndOpensWhenTheLevelIsCompleted()
    {
        Start();
        for (int i = 0; i < 4; i++)
        {
            Win("Levels/R0L" + i, "111");
        }
        // With all four region 0 levels won, region 1 opens and becomes Top, while region 2 stays
        // locked.
        OpenMissionSelect(0f);
        Assert.True(App.User.Regions[1].IsUnlocked);
        Assert.False(App.User.Regions[2].IsUnlocked);
        Assert.Same(App.User.Regions[1], App.User.Regions.Top);

        // A one-star result is enough, because region 2 opens on R1L3 being completed.
        Win("Levels/R1L3", "100");
        OpenMissionSelect(0f);
        Assert.True(App.User.Regions[2].IsUnlocked);
        Assert.Same(App.User.Regions[2], App.User.Regions.Top);
    }

    [Fact]
    public void StarsStayEarnedAndPayOnceWhileTheLevelKeepsItsLastResult()
    {
        Start();
        MissionData mission = Resources.Load<MissionData>("Levels/R0L1");
        // The full 660 is owed before any star is earned. Once all three stars are earned, only
        // the 60 base part remains.
        Assert.Equal(60 + 300 + 150 + 150, mission.RemaningReward);
        Win("Levels/R0L1", "110");
        Win("Levels/R0L1", "001");
        Assert.True(mission.Star1IsCompleted && mission.Star2IsCompleted && mission.Star3IsCompleted);
        // The later 001 result sets NumberOfStars, but the stars earned by 110 stay completed.
        Assert.Equal(1, mission.NumberOfStars);
        Assert.Equal(60, mission.RemaningReward);

        int coins = App.User.SoftCurrency;
        Assert.Equal(150, mission.ApplyRewardForStar(2));
        Assert.Equal(coins + 150, App.User.SoftCurrency);
    }

    [Fact]
    public void TheTopLevelIsTheFirstUncompletedAfterACompletedOneOrTheLastWhenItIsDone()
    {
        Start();
        User.LevelList levels = App.User.Regions[0].Levels;
        Assert.Equal(0, levels.Top.Number);
        Win("Levels/R0L0", "100");
        Win("Levels/R0L1", "100");
        Assert.Equal(2, levels.Top.Number);
        Assert.Equal(2, levels.GetCompletedCount());
        // Skipping L2 and winning L3 moves Top to 3, the last level, instead of back to the gap at
        // 2.
        Win("Levels/R0L3", "100");
        Assert.Equal(3, levels.Top.Number);
    }
}
