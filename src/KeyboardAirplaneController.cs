using UnityEngine;

/// <summary>
/// Steers with the arrow keys: up and down pitch, left and right roll.
/// </summary>
public class KeyboardAirplaneController : AirplaneController
{
    protected override void Steer()
    {
        _airplane.Pitch = (Input.GetKey(KeyCode.DownArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.UpArrow) ? 1f : 0f);
        _airplane.Roll = (Input.GetKey(KeyCode.RightArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.LeftArrow) ? 1f : 0f);
    }
}
