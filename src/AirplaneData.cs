/*
 * Per-airplane settings, serialized and exposed read-only. The airplane and hangar prefabs are
 * loaded from Resources by their stored names, and the danger speed band is derived from the
 * cruise band. MaxQuantity always reports 1.
 */
using UnityEngine;

public class AirplaneData : InventoryItemData
{
    [SerializeField]
    private bool _fixedLandingGear;

    [SerializeField]
    private bool _specificMissionOnly;

    [SerializeField]
    private float _cruiseSpeedStart = 40f;

    [SerializeField]
    private float _cruiseSpeedEnd = 100f;

    [SerializeField]
    private int _passengersCapacity = 6;

    [SerializeField]
    private bool _isGlider;

    [SerializeField]
    private bool _isWater;

    [SerializeField]
    private bool _isAmphibius;

    [SerializeField]
    [ReadOnly]
    private string _airplaneResourceName;

    [SerializeField]
    [ReadOnly]
    private string _airplaneHangarResourceName;

    public override void OnBeforeSerialize()
    {
    }

    public override int MaxQuantity
    {
        get { return 1; }
    }

    public GameObject Airplane
    {
        get { return Resources.Load<GameObject>(_airplaneResourceName); }
    }

    public GameObject AirplaneHangar
    {
        get { return Resources.Load<GameObject>(_airplaneHangarResourceName); }
    }

    public bool FixedLandingGear
    {
        get { return _fixedLandingGear; }
    }

    public bool SpecificMissionOnly
    {
        get { return _specificMissionOnly; }
    }

    public float CruiseSpeedStart
    {
        get { return _cruiseSpeedStart; }
    }

    public float CruiseSpeedEnd
    {
        get { return _cruiseSpeedEnd; }
    }

    public float DangerSpeedStart
    {
        // The danger band begins one unit above the end of the cruise band.
        get { return _cruiseSpeedEnd + 1; }
    }

    public float DangerSpeedEnd
    {
        // The danger band is 30% as wide as the cruise band. With the defaults 40 and 100: start
        // 101, end 101 + 60 × 0.3 = 119.
        get { return DangerSpeedStart + (CruiseSpeedEnd - CruiseSpeedStart) * 0.3f; }
    }

    public int PassengersCapacity
    {
        get { return _passengersCapacity; }
    }

    public bool IsGlider
    {
        get { return _isGlider; }
    }

    public bool IsWater
    {
        get { return _isWater; }
    }

    public bool IsAmphibius
    {
        get { return _isAmphibius; }
    }

    public bool LandOnWater
    {
        // MissionSpot and PassengersObjectiveCreator use this to decide whether water spots suit
        // the airplane.
        get { return IsWater || IsAmphibius; }
    }
}
