using UnityEngine;

/// <summary>
/// On an airplane's hangar model: the camera limits and the stats bars (0..1).
/// </summary>
public class HangarAirplane : MonoBehaviour
{
    [SerializeField] private float _cameraDistanceMax = 12f;
    [SerializeField] private float _cameraDistanceMin = 6f;
    [SerializeField] private float _maxSpeed;
    [SerializeField] private float _handling;
    [SerializeField] private float _weight;

    public float CameraDistanceMax { get { return _cameraDistanceMax; } }

    public float CameraDistanceMin { get { return _cameraDistanceMin; } }

    public float MaxSpeed { get { return _maxSpeed; } }

    public float Handling { get { return _handling; } }

    public float Weight { get { return _weight; } }
}
