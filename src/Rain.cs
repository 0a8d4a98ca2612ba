/*
 * Starts the particle system when a target is chosen. Then, in every LateUpdate, it places the
 * rain at the target plus an offset turned with the target, so the default sits 20 up and 30 ahead
 * in the target's own frame.
 */
using UnityEngine;

/// <summary>
/// Rain that follows the airplane, or the scene's camera in cutscenes.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class Rain : MonoBehaviour
{
    [SerializeField] private Vector3 _offset = new Vector3(0f, 20f, 30f);

    private Transform _target;

    public void InitAirplaneRain(Airplane airplane)
    {
        Follow(airplane.transform);
    }

    public void InitCameraRain()
    {
        Follow(Camera.main.transform);
    }

    private void Follow(Transform target)
    {
        _target = target;
        GetComponent<ParticleSystem>().Play();
    }

    private void LateUpdate()
    {
        if (_target != null)
        {
            transform.position = _target.position + _target.rotation * _offset;
        }
    }
}
