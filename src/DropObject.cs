using System;
using UnityEngine;

/// <summary>
/// Something dropped from the airplane: it falls until it lands on the ground.
/// </summary>
public class DropObject : MonoBehaviour
{
    private float _fallSpeed;

    public event Action<DropObject> EventLanded;

    public bool Landed { get; private set; }

    /// <summary>
    /// Whether it landed over the zone's area, whatever the ground's height there.
    /// </summary>
    public bool LandedIn(Collider zone)
    {
        Bounds area = zone.bounds;
        Vector3 at = transform.position;
        return Landed && at.x >= area.min.x && at.x <= area.max.x && at.z >= area.min.z && at.z <= area.max.z;
    }

    private void Update()
    {
        if (Landed)
        {
            return;
        }
        _fallSpeed += 9.81f * Time.deltaTime;
        Vector3 position = transform.position - Vector3.up * (_fallSpeed * Time.deltaTime);
        RaycastHit hit;
        if (Physics.Raycast(new Ray(transform.position, Vector3.down), out hit, 100000f) && position.y <= hit.point.y)
        {
            position.y = hit.point.y;
            Landed = true;
        }
        transform.position = position;
        if (Landed && EventLanded != null)
        {
            EventLanded(this);
        }
    }
}
