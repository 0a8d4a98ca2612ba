public class ArcadeAirplaneController : AirplaneController
{
}
