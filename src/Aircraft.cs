using UnityEngine;

/// <summary>
/// The airplane's instruments and its follow camera.
/// </summary>
public class Aircraft : MonoBehaviour
{
    [SerializeField] private AircraftCamera _aircraftCamera;

    private Airplane _airplane;
    private Camera _sceneCamera;

    private void Awake()
    {
        _airplane = GetComponent<Airplane>();
    }

    public AircraftCamera AircraftCamera { get { return _aircraftCamera; } }

    public float GetAirspeedKnots()
    {
        return _airplane.Speed * Airplane.MetersPerSecondToKnots;
    }

    public float GetRateOfClimbFPM()
    {
        return _airplane.VerticalSpeed * Conversions.MetersToFeet * 60f;
    }

    public float GetHeadingDegrees()
    {
        return _airplane.Heading;
    }

    /// <summary>
    /// From the scene's camera to the follow camera.
    /// </summary>
    public void ChangeCamera()
    {
        Camera follow = _aircraftCamera.GetComponent<Camera>();
        Camera main = Camera.main;
        if (main != null && main != follow)
        {
            _sceneCamera = main;
            main.enabled = false;
        }
        follow.enabled = true;
    }

    /// <summary>
    /// Back to the scene's camera.
    /// </summary>
    public void DisableAllCameras()
    {
        _aircraftCamera.GetComponent<Camera>().enabled = false;
        if (_sceneCamera != null)
        {
            _sceneCamera.enabled = true;
        }
    }
}
