/// <summary>
/// Sharper tilt steering.
/// </summary>
public class SimulationAirplaneController : AirplaneController
{
    protected override void Steer()
    {
        Tilt(4f);
    }
}
