using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One step of a mission. The mission controller activates the objectives in order; an objective
/// completes itself, and a timed one tells the controller when its time runs out.
/// </summary>
public class MissionObjective : MonoBehaviour
{
    [SerializeField] private int _number;
    [SerializeField] private string _description;
    [SerializeField] private List<RadioMsg> _radioMessages;
    [SerializeField] private bool _isTimedObjective;
    [SerializeField] private float _time;
    [SerializeField] private bool _isProgressMission;
    [SerializeField] private bool _isEngineFail;

    protected Airplane _airplane;
    private MissionController _controller;

    public bool Active { get; private set; }

    public bool Completed { get; private set; }

    public int Number { get { return _number; } }

    public string Description { get { return _description; } }

    public List<RadioMsg> RadioMessages { get { return _radioMessages; } }

    public bool IsTimedObjective { get { return _isTimedObjective; } }

    public float RemaningTime { get; set; }

    public bool IsProgressMission { get { return _isProgressMission; } }

    /// <summary>The engine fails once this objective is completed.</summary>
    public bool IsEngineFail { get { return _isEngineFail; } }

    public void Init(MissionController controller, Airplane airplane)
    {
        _controller = controller;
        _airplane = airplane;
    }

    /// <summary>
    /// How much of the objective is done, 0..1.
    /// </summary>
    public virtual float GetProgress()
    {
        return Completed ? 1f : 0f;
    }

    public virtual void Activate()
    {
        Active = true;
        RemaningTime = _time;
    }

    protected virtual void Update()
    {
        if (Active && _isTimedObjective && RemaningTime > 0f)
        {
            RemaningTime -= GameTime.DeltaTime;
            if (RemaningTime <= 0f)
            {
                _controller.ObjectiveTimedOut(this);
            }
        }
    }

    protected void NotifyCompleted()
    {
        Active = false;
        Completed = true;
        _controller.ObjectiveCompleted(this);
    }
}
