using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the example does, with its own data folder, and fails if the game
/// logged an error or exception.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected void Start()
    {
        Host.Log = null;
        Program.Start(Data);
    }

    protected static void Tap(string target)
    {
        Program.Execute(new[] { "tap", target });
    }

    protected static void Wait(float seconds)
    {
        Program.Run(seconds);
    }

    protected static string Show()
    {
        return Program.Show();
    }

    protected static Airplane Plane { get { return UnityEngine.Object.FindObjectOfType<Airplane>(); } }

    /// <summary>Gives the user the airplane and selects it.</summary>
    protected static void Equip(string airplane)
    {
        AirplaneData data = Resources.Load<AirplaneData>("Airplanes/" + airplane);
        App.User.Inventory.Add(data);
        App.User.SelectedAirplane = data;
    }

    /// <summary>Full throttle, pull up for 7 s, level off.</summary>
    protected const string TakeOff = "slide HudScreen._throttleBar 1\nwait 6\ntilt 0 0.5 -1\nwait 7\ntilt 0 0 -1";

    /// <summary>Throttle off and brakes on, then 8 s to stop.</summary>
    protected const string Stop = "slide HudScreen._throttleBar 0\ntap HudScreen.ToggleBrakes\nwait 8";

    /// <summary>Runs the example's commands, one a line.</summary>
    protected static void Run(string script)
    {
        foreach (string line in script.Split('\n'))
        {
            Program.Execute(line.Trim().Split(' '));
        }
    }

    /// <summary>Mode select, then its Missions, then the given wait.</summary>
    protected static void OpenMissionSelect(float wait)
    {
        App.GotoModeSelect(null);
        Wait(0.5f);
        Tap("ModeSelectController.OnMissionsSelected");
        Wait(wait);
    }

    /// <summary>
    /// Wins levels through the game's own progress code: stars as "111" for stars 1, 2 and 3.
    /// </summary>
    protected static void Win(string levelPath, string stars)
    {
        Resources.Load<LevelData>(levelPath).Win(stars[0] == '1', stars[1] == '1', stars[2] == '1');
    }

    public virtual void Dispose()
    {
        Assert.Empty(Host.Errors);
        if (Directory.Exists(Data))
        {
            Directory.Delete(Data, true);
        }
    }
}
