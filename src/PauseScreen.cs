using System;

public class PauseScreen : UIScreen
{
    public event Action EventCalibrate;
    public event Action EventExitMission;
    public event Action EventRestartMission;
    public event Action EventTogglePause;
    public event Action EventSetControlArcade;
    public event Action EventSetControlSimulation;

    public void Show(bool freeFlight)
    {
        throw new NotImplementedException();
    }
}
