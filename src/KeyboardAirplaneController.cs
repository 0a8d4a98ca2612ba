public class KeyboardAirplaneController : AirplaneController
{
}
