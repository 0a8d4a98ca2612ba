using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The flying airplane: a simple flight model in metres and m/s, no rigid body. The throttle sets
/// the pull and the speed follows it; on the ground it rolls along its heading, in the air the
/// pitch sets the climb and the roll banks it into a turn; too slow, it sinks. Its height comes
/// from a downward raycast on the ground's colliders.
/// </summary>
[RequireComponent(typeof(Aircraft))]
public class Airplane : MonoBehaviour
{
    public enum State
    {
        Landed,
        Taxing,
        Takeoff,
        GainAltitude,
        Flying,
        Landing,
        LandingReduceSpeed,
        Crashed,
    }

    [Serializable]
    public class AirplaneSnapshot
    {
        [SerializeField] private Vector3 _position;
        [SerializeField] private float _heading;
        [SerializeField] private float _pitch;
        [SerializeField] private float _roll;
        [SerializeField] private float _speed;
        [SerializeField] private float _throttle;
        [SerializeField] private bool _gearDown = true;
        [SerializeField] private bool _brakes;
        [SerializeField] private State _state;
        [SerializeField] private float _relativeAltitude;

        public AirplaneSnapshot()
        {
        }

        public AirplaneSnapshot(Airplane airplane)
        {
            _position = airplane.transform.position;
            _heading = airplane._heading;
            _pitch = airplane._pitch;
            _roll = airplane._roll;
            _speed = airplane._speed;
            _throttle = airplane.Throttle;
            _gearDown = airplane._gearDown;
            _brakes = airplane._brakes;
            _state = airplane._state;
            _relativeAltitude = airplane._relativeAltitude;
        }

        public float RelativeAltitude { get { return _relativeAltitude; } }

        public void Apply(Airplane airplane)
        {
            airplane.transform.position = _position;
            airplane._heading = _heading;
            airplane._pitch = _pitch;
            airplane._roll = _roll;
            airplane._speed = _speed;
            airplane.Throttle = _throttle;
            airplane.SetLandingGear(_gearDown);
            airplane._brakes = _brakes;
            airplane._grounded = _state <= State.Takeoff || _state >= State.Landing && _state != State.Crashed;
            airplane._verticalSpeed = 0f;
            airplane._paused = false;
            airplane.ApplyRotation();
            airplane.MeasureGround();
            airplane.SetState(_state);
        }
    }

    public const float MetersPerSecondToKnots = 1.94384f;
    private const float Gravity = 9.81f;
    private const float MaxPitch = 20f;
    private const float MaxRoll = 45f;
    private const float CrashSinkSpeed = 5f;

    [SerializeField] private float _wingSpan = 10f;
    [SerializeField] private GameObject _dropObject;

    private AirplaneData _data;
    private Aircraft _aircraft;
    private State _state = State.Landed;
    private float _heading;
    private float _pitch;
    private float _roll;
    private float _speed;
    private float _verticalSpeed;
    private float _relativeAltitude;
    private float _groundHeight;
    private bool _grounded = true;
    private bool _onWater;
    private bool _gearDown = true;
    private bool _brakes;
    private bool _engineOn;
    private bool _paused;
    private float _lift;

    public event Action<Airplane, State, State> EventStateChanged;
    public event Action EventEnterDropZone;
    public event Action EventExitDropZone;
    public event Action<DropObject> EventObjectDropped;

    /// <summary>The controls: throttle 0..1, pitch, roll and rudder -1..1.</summary>
    public float Throttle { get; set; }
    public float Pitch { get; set; }
    public float Roll { get; set; }
    public float Rudder { get; set; }

    public bool SteerEnabled { get; set; }
    public bool AileronEnabled { get; set; }
    public bool RudderEnabled { get; set; }
    public bool ElevatorEnabled { get; set; }

    public Aircraft Aircraft { get { return _aircraft; } }
    public AirplaneData Data { get { return _data; } }
    public Vector3 Position { get { return transform.position; } }
    public float Speed { get { return _speed; } }
    public float VerticalSpeed { get { return _verticalSpeed; } }
    public float Heading { get { return _heading; } }
    public bool BrakesEnabled { get { return _brakes; } }
    public bool LandingGearEnabled { get { return _gearDown; } }

    private float LiftOffSpeed { get { return _data.CruiseSpeedStart / MetersPerSecondToKnots; } }
    private float MaxSpeed { get { return _data.CruiseSpeedEnd * 1.15f / MetersPerSecondToKnots; } }

    private void Awake()
    {
        _aircraft = GetComponent<Aircraft>();
        SteerEnabled = AileronEnabled = RudderEnabled = ElevatorEnabled = true;
    }

    /// <summary>
    /// Sets the airplane's data and puts it on the ground under it, heading where it faces.
    /// </summary>
    public void Init(AirplaneData data)
    {
        _data = data;
        _heading = transform.eulerAngles.y;
        MeasureGround();
        transform.position = new Vector3(transform.position.x, _groundHeight, transform.position.z);
        _relativeAltitude = 0f;
        ApplyRotation();
    }

    public State GetCurrentState()
    {
        return _state;
    }

    public float GetRelativeAltitude()
    {
        return _relativeAltitude;
    }

    public float GetWingSpan()
    {
        return _wingSpan;
    }

    public AirplaneSnapshot Snapshot()
    {
        return new AirplaneSnapshot(this);
    }

    /// <summary>
    /// The airplane goes on from the snapshot, even if it was paused; a null snapshot restores
    /// nothing.
    /// </summary>
    public void RestoreSnapshot(AirplaneSnapshot snapshot)
    {
        if (snapshot != null)
        {
            snapshot.Apply(this);
        }
    }

    public void StartEngines()
    {
        _engineOn = true;
    }

    public void StopEngines()
    {
        _engineOn = false;
    }

    public void SetBrakes(bool on)
    {
        _brakes = on;
    }

    /// <summary>
    /// A fixed gear stays down.
    /// </summary>
    public void SetLandingGear(bool down)
    {
        _gearDown = down || _data.FixedLandingGear;
    }

    /// <summary>
    /// Lift from rising air, in m/s, added to the climb while it lasts.
    /// </summary>
    public void AddLift(float lift)
    {
        _lift += lift;
    }

    public void Pause()
    {
        _paused = true;
    }

    public void Resume()
    {
        _paused = false;
    }

    /// <summary>
    /// Flies from start to end in the given time, outside the flight model.
    /// </summary>
    public void StartCutseneState(Transform start, Transform end, float duration)
    {
        StartCoroutine(Cutscene(start, end, duration));
    }

    private IEnumerator Cutscene(Transform start, Transform end, float duration)
    {
        _paused = true;
        SetState(State.Flying);
        transform.rotation = Quaternion.LookRotation(end.position - start.position);
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(start.position, end.position, t / duration);
            yield return null;
        }
        transform.position = end.position;
    }

    public void DropObject(int count, float interval)
    {
        StartCoroutine(Drop(count, interval));
    }

    private IEnumerator Drop(int count, float interval)
    {
        for (int i = 0; i < count && _dropObject != null; i++)
        {
            GameObject instance = (GameObject)Instantiate(_dropObject, transform.position - Vector3.up * 2f, transform.rotation);
            DropObject dropped = instance.GetComponent<DropObject>();
            if (EventObjectDropped != null)
            {
                EventObjectDropped(dropped);
            }
            yield return new WaitForSeconds(interval);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("DropZone") && EventEnterDropZone != null)
        {
            EventEnterDropZone();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("DropZone") && EventExitDropZone != null)
        {
            EventExitDropZone();
        }
    }

    private void Update()
    {
        float dt = Time.deltaTime;
        if (_paused || _state == State.Crashed || dt <= 0f)
        {
            return;
        }
        // The speed follows the pull; with less pull (a glider has none) it slows little in the
        // air, and fast on the ground.
        float pull = _engineOn && !_data.IsGlider ? Throttle * MaxSpeed : 0f;
        float rate = _grounded || pull > _speed ? 0.25f : 0.02f;
        _speed += ((pull - _speed) * rate - Gravity * Mathf.Sin(_pitch * Mathf.Deg2Rad) * 0.5f) * dt;
        if (_grounded)
        {
            RollOnGround(dt);
        }
        else
        {
            Fly(dt);
        }
        _speed = Mathf.Max(_speed, 0f);
        Vector3 flat = Quaternion.Euler(0f, _heading, 0f) * Vector3.forward;
        transform.position += flat * (_speed * Mathf.Cos(_pitch * Mathf.Deg2Rad) * dt) + Vector3.up * (_verticalSpeed * dt);
        ApplyRotation();
        MeasureGround();
        if (_grounded)
        {
            transform.position = new Vector3(transform.position.x, _groundHeight, transform.position.z);
            _relativeAltitude = 0f;
        }
        else if (_relativeAltitude <= 0f)
        {
            TouchDown();
        }
        UpdateState();
        _lift = 0f;
    }

    private void RollOnGround(float dt)
    {
        if (_brakes)
        {
            _speed = Mathf.MoveTowards(_speed, 0f, 8f * dt);
        }
        float steer = (SteerEnabled ? Roll : 0f) + (RudderEnabled ? Rudder : 0f);
        _heading += Mathf.Clamp(steer, -1f, 1f) * 30f * Mathf.Min(1f, _speed / 5f) * dt;
        _pitch = 0f;
        _roll = 0f;
        _verticalSpeed = 0f;
        // It lifts off when fast enough and pulled up.
        if (_speed >= LiftOffSpeed && ElevatorEnabled && Pitch > 0.1f)
        {
            _grounded = false;
            _pitch = 1f;
            _verticalSpeed = 1f;
        }
    }

    private void Fly(float dt)
    {
        float pitch = ElevatorEnabled ? Pitch * MaxPitch : 0f;
        float roll = AileronEnabled ? Roll * MaxRoll : 0f;
        float stall = LiftOffSpeed * 0.85f;
        if (_speed < stall)
        {
            pitch = -MaxPitch;
        }
        _pitch = Mathf.MoveTowards(_pitch, pitch, 30f * dt);
        _roll = Mathf.MoveTowards(_roll, roll, 60f * dt);
        float turn = Gravity * Mathf.Tan(_roll * Mathf.Deg2Rad) / Mathf.Max(_speed, 1f) * Mathf.Rad2Deg;
        _heading = Mathf.Repeat(_heading + (turn + (RudderEnabled ? Rudder * 5f : 0f)) * dt, 360f);
        _verticalSpeed = _speed * Mathf.Sin(_pitch * Mathf.Deg2Rad) + _lift;
        if (_speed < stall)
        {
            _verticalSpeed -= (stall - _speed) * 2f;
        }
    }

    /// <summary>
    /// Touching the ground too hard, too steep, banked or with the gear up is a crash; so is
    /// water for an airplane without floats, and ground for one without wheels.
    /// </summary>
    private void TouchDown()
    {
        bool fits = _onWater ? _data.IsWater || _data.IsAmphibius && !_gearDown : _gearDown && !_data.IsWater;
        if (!fits || _verticalSpeed < -CrashSinkSpeed || _pitch < -10f || Mathf.Abs(_roll) > 20f)
        {
            _speed = 0f;
            SetState(State.Crashed);
            return;
        }
        _grounded = true;
        _pitch = _roll = _verticalSpeed = 0f;
        transform.position = new Vector3(transform.position.x, _groundHeight, transform.position.z);
        _relativeAltitude = 0f;
        ApplyRotation();
        SetState(State.Landing);
    }

    private void UpdateState()
    {
        if (_state == State.Crashed)
        {
            return;
        }
        State next;
        if (!_grounded)
        {
            next = (_state == State.Takeoff || _state == State.GainAltitude) && _relativeAltitude < 60f ? State.GainAltitude : State.Flying;
        }
        else if (_speed < 0.5f)
        {
            next = State.Landed;
        }
        else if (_state == State.Landing || _state == State.LandingReduceSpeed)
        {
            next = _speed < LiftOffSpeed * 0.5f ? State.LandingReduceSpeed : State.Landing;
        }
        else
        {
            next = _speed >= LiftOffSpeed * 0.5f ? State.Takeoff : State.Taxing;
        }
        SetState(next);
    }

    private void SetState(State state)
    {
        if (state == _state)
        {
            return;
        }
        State previous = _state;
        _state = state;
        if (EventStateChanged != null)
        {
            EventStateChanged(this, previous, state);
        }
    }

    private void ApplyRotation()
    {
        transform.rotation = Quaternion.Euler(-_pitch, _heading, -_roll);
    }

    private void MeasureGround()
    {
        RaycastHit hit;
        Vector3 position = transform.position;
        if (Physics.Raycast(new Ray(position + Vector3.up * 100f, Vector3.down), out hit, 100000f))
        {
            _groundHeight = hit.point.y;
            _onWater = hit.collider.CompareTag("Water");
        }
        else
        {
            _groundHeight = float.NegativeInfinity;
        }
        _relativeAltitude = position.y - _groundHeight;
    }
}
