using System;
using UnityEngine;

/// <summary>
/// The mission area, a box around this object; tells when its target leaves it and comes back.
/// </summary>
public class MapBounds : MonoBehaviour
{
    [SerializeField] private Vector3 _size = new Vector3(8000f, 3000f, 8000f);

    private Transform _target;
    private bool _inside = true;

    public event Action EventOutOfBounds;
    public event Action EventBackToBounds;

    public void SetTarget(Transform target)
    {
        _target = target;
        _inside = true;
    }

    private void Update()
    {
        if (_target == null)
        {
            return;
        }
        bool inside = new Bounds(transform.position, _size).Contains(_target.position);
        if (inside == _inside)
        {
            return;
        }
        _inside = inside;
        Action handler = inside ? EventBackToBounds : EventOutOfBounds;
        if (handler != null)
        {
            handler();
        }
    }
}
