/// <summary>
/// Gentle tilt steering.
/// </summary>
public class ArcadeAirplaneController : AirplaneController
{
    protected override void Steer()
    {
        Tilt(2f);
    }
}
