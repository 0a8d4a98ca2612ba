using UnityEngine;

/// <summary>
/// Passes the HUD's throttle, rudder, brakes, gear and engines to the airplane; the kinds differ
/// in how they steer.
/// </summary>
[RequireComponent(typeof(Airplane))]
public abstract class AirplaneController : MonoBehaviour
{
    protected Airplane _airplane;
    protected Vector3 _calibration;
    private bool _paused;

    private void Awake()
    {
        _airplane = GetComponent<Airplane>();
        Calibrate();
    }

    private void Update()
    {
        if (!_paused)
        {
            Steer();
        }
    }

    /// <summary>
    /// Sets the airplane's pitch and roll from the player's input.
    /// </summary>
    protected abstract void Steer();

    /// <summary>
    /// The device's tilt from the attitude saved by Calibrate, scaled and clamped to -1..1.
    /// </summary>
    protected void Tilt(float sensitivity)
    {
        Vector3 tilt = Input.acceleration - _calibration;
        _airplane.Pitch = Mathf.Clamp(tilt.y * sensitivity, -1f, 1f);
        _airplane.Roll = Mathf.Clamp(tilt.x * sensitivity, -1f, 1f);
    }

    public void SetThrottle(float value)
    {
        _airplane.Throttle = value;
    }

    public void SetRudder(float value)
    {
        _airplane.Rudder = value;
    }

    public void StartEngines()
    {
        _airplane.StartEngines();
    }

    public void StopEngines()
    {
        _airplane.StopEngines();
    }

    public void ActivateWheelsBrake()
    {
        _airplane.SetBrakes(true);
    }

    public void ReleaseWheelsBrake()
    {
        _airplane.SetBrakes(false);
    }

    public void OpenLandingGear()
    {
        _airplane.SetLandingGear(true);
    }

    public void CloseLandingGear()
    {
        _airplane.SetLandingGear(false);
    }

    public void Calibrate()
    {
        _calibration = Input.acceleration;
    }

    public void Pause()
    {
        _paused = true;
    }

    public void Resume()
    {
        _paused = false;
    }
}
