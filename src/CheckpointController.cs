/*
 * Subscribes to every CheckpointTrigger present at Awake. On each entry it records an airplane
 * snapshot into a three-slot history, newest first. Init must run before saving, querying or
 * restoring, because it creates that history. Restoring uses either a chosen slot or, through
 * AutoRestore, the slot with the highest relative altitude, and returns the last checkpoint
 * entered.
 */
using System;
using UnityEngine;

public class CheckpointController : MonoBehaviour
{
    private CheckpointTrigger[] _checkpoints;
    private Airplane.AirplaneSnapshot[] _snapshots;
    private Airplane _airplane;
    private CheckpointTrigger _lastCheckpoint;
    public Action OnEnterCheckpoint;
    private int _snaps = 3;

	public void Init(Airplane airplane)
    {
        _airplane = airplane;
        _snapshots = new Airplane.AirplaneSnapshot[_snaps];
        for (var i=0; i<_snaps; i++)
        {
            _snapshots[i] = null;
        }
    }

    void Awake()
    {
        _checkpoints = FindObjectsOfType<CheckpointTrigger>();
        foreach (var checkpoint in _checkpoints)
        {
            checkpoint.OnEnterCheckpoint += EnterCheckpoint;
        }
    }

    void EnterCheckpoint(CheckpointTrigger c)
    {
        _lastCheckpoint = c;
        // Triggers that also carry a PushUpAirTrigger stay visible. All others are deactivated
        // after one pass.
        if (c.GetComponent<PushUpAirTrigger>() == null)
        {
            c.gameObject.SetActive(false);
        }
        // The snapshot is saved before listeners run, so a handler that restores immediately gets
        // this checkpoint's state.
        SaveCheckPoint();
        if (OnEnterCheckpoint != null)
        {
            OnEnterCheckpoint();
        }
    }

    [ContextMenu("SaveCheckpoint")]
    public void SaveCheckPoint()
    {
        if (_airplane != null)
        {
            // Shifts older snapshots down one slot and drops the oldest. After saves A, B, C, D
            // the slots hold D, C, B.
            for (int i = _snapshots.Length - 1; i > 0; i--)
            {
                _snapshots[i] = _snapshots[i - 1];
            }
            _snapshots[0] = _airplane.Snapshot();
        }
    }

    [ContextMenu("RestoreCheckpoint")]
    public CheckpointTrigger RestoreLastCheckPoint(int selected = 0)
    {
        if (_airplane != null)
        {            
            _airplane.RestoreSnapshot(_snapshots[selected]);
            _airplane.Aircraft.AircraftCamera.Reset();
        }
        // This is returned whichever slot was restored, so it may not match an older snapshot's
        // checkpoint.
        return _lastCheckpoint;
    }

    public bool HasCheckpoint()
    {
        return _snapshots[0] != null;
    }

    public CheckpointTrigger AutoRestore()
    {
        int i = 0;
        float max = 0f;

        // With fewer than two snapshots it falls back to slot 0. Otherwise it picks the highest
        // RelativeAltitude; if none is above zero, the index stays 0.
        if (_snapshots.Length > 1 && _snapshots[1]!=null)
        {
            for (int ii = 0; ii < _snapshots.Length; ii++)
            {
                if (_snapshots[ii] == null)
                {
                    continue;
                }
                if (max < _snapshots[ii].RelativeAltitude)
                {
                    max = _snapshots[ii].RelativeAltitude;
                    i = ii;
                }
            }
        }

        return RestoreLastCheckPoint(i);
    }
}
