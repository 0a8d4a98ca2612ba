using UnityEngine;

/// <summary>
/// Follows its airplane (its parent) from behind and above, level whatever the bank.
/// </summary>
public class AircraftCamera : MonoBehaviour
{
    [SerializeField] private float _distance = 15f;
    [SerializeField] private float _height = 4f;
    [SerializeField] private float _smoothing = 4f;

    private void LateUpdate()
    {
        Place(Time.deltaTime * _smoothing);
    }

    /// <summary>
    /// Puts the camera in its place at once.
    /// </summary>
    public void Reset()
    {
        Place(1f);
    }

    private void Place(float amount)
    {
        Transform target = transform.parent;
        Vector3 flat = target.forward;
        flat.y = 0f;
        flat = flat.sqrMagnitude > 0.0001f ? flat.normalized : Vector3.forward;
        Vector3 wanted = target.position - flat * _distance + Vector3.up * _height;
        transform.position = Vector3.Lerp(transform.position, wanted, Mathf.Clamp01(amount));
        transform.rotation = Quaternion.LookRotation(target.position - transform.position);
    }
}
