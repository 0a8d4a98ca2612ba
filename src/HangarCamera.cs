using UnityEngine;

/// <summary>
/// Looks at the hangar's airplane from a distance kept between the airplane's limits.
/// </summary>
public class HangarCamera : MonoBehaviour
{
    [SerializeField] private Transform _target;
    [SerializeField] private float _distance = 10f;

    public float DistanceMax { get; set; }

    public float DistanceMin { get; set; }

    public float Distance { get { return _distance; } }

    private void LateUpdate()
    {
        _distance = Mathf.Clamp(_distance, DistanceMin, DistanceMax);
        transform.position = _target.position - transform.forward * _distance;
    }
}
