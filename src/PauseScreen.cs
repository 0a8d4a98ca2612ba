/*
 * Turns each pause-menu button into an event for whoever runs the mission. The screen changes
 * nothing itself except hiding the restart button in free flight.
 */
using System;
using UnityEngine;

/// <summary>
/// The pause menu: resume, calibrate, the control kind, restart and exit.
/// </summary>
public class PauseScreen : UIScreen
{
    [SerializeField] private GameObject _restartButton;

    public event Action EventCalibrate;
    public event Action EventExitMission;
    public event Action EventRestartMission;
    public event Action EventTogglePause;
    public event Action EventSetControlArcade;
    public event Action EventSetControlSimulation;

    /// <summary>
    /// Free flight has nothing to restart.
    /// </summary>
    public void Show(bool freeFlight)
    {
        Show();
        _restartButton.SetActive(!freeFlight);
    }

    /// <summary>
    /// Taking the handler as an argument copies the event's current value, so the null test and the
    /// call see the same delegate even if a subscriber leaves in between.
    /// </summary>
    private static void Raise(Action handler)
    {
        if (handler != null)
        {
            handler();
        }
    }

    public void Resume()
    {
        Raise(EventTogglePause);
    }

    public void Calibrate()
    {
        Raise(EventCalibrate);
    }

    public void Exit()
    {
        Raise(EventExitMission);
    }

    public void Restart()
    {
        Raise(EventRestartMission);
    }

    public void SetControlArcade()
    {
        Raise(EventSetControlArcade);
    }

    public void SetControlSimulation()
    {
        Raise(EventSetControlSimulation);
    }
}
