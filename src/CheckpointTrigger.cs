/*
 * Raises its event once: the first time a collider tagged "AirplaneBody" enters. Later entries are
 * ignored.
 */
using System;
using UnityEngine;

public class CheckpointTrigger : MonoBehaviour
{
    [SerializeField]
    private int _id;

    public int Id
    {
        get    { return _id;        }
    }

    public Action<CheckpointTrigger> OnEnterCheckpoint;

    private readonly string AirplanecolliderTag = "AirplaneBody";
    bool _active;

    void Awake()
    {
        _active = true;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (!_active || collider.tag != AirplanecolliderTag)
            return;

        // The flag is cleared before the event is raised, so this checkpoint reports only once
        // even if handlers keep it active.
        _active = false;

        if (OnEnterCheckpoint != null)
        {
            OnEnterCheckpoint(this);
        }
    }

}
