using System;
using UnityEngine;

/// <summary>
/// A place that a free-flight objective turns on: while active, the airplane entering its trigger
/// raises EnterAreaEvent.
/// </summary>
public class MissionArea : MonoBehaviour
{
    public event Action<MissionArea, GameObject> EnterAreaEvent;

    [SerializeField]
    private string _situationDescription;

    private readonly string AirplanecolliderTag = "AirplaneBody";

    /// <summary>
    /// The layers that count as the ground under the area.
    /// </summary>
    [SerializeField]
    private int _collisionMask = Physics.DefaultRaycastLayers;

    public string SituationDescription
    {
        get { return _situationDescription; }
    }

    protected int CollisionMask
    {
        get { return _collisionMask; }
    }

    public virtual void Activate()
    {
        gameObject.SetActive(true);
    }

    public virtual void Deactivate()
    {
        gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag(AirplanecolliderTag) && EnterAreaEvent != null)
        {
            EnterAreaEvent(this, collider.gameObject);
        }
    }
}
