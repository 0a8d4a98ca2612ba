/*
 * Activates only the icon objects whose type matches the spot's mission type. Once a main camera
 * exists, it scales each frame with camera distance and turns to the camera's yaw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionSpotIcon : MonoBehaviour
{
    [Serializable]
    public class TypeIcon
    {
        [SerializeField]
        private MissionSpot.MissionType _type;

        [SerializeField]
        private GameObject _icon;

        public MissionSpot.MissionType Type
        {
            get { return _type; }
        }

        public GameObject Icon
        {
            get { return _icon; }
        }
    }

    [SerializeField]
    private List<TypeIcon> _icons;

    [SerializeField]
    private float _minScale = 100;

    [SerializeField]
    private float _maxScale = 200;

    [SerializeField]
    private float _minDistance = 10;

    [SerializeField]
    private float _maxDistance = 6000;

    private Transform _cameraTransform;
    private Vector3 _scaleMin;
    private Vector3 _scaleMax;
    private bool _started;

    private void Awake()
    {
        _scaleMin = new Vector3(_minScale, _minScale, _minScale);
        _scaleMax = new Vector3(_maxScale, _maxScale, _maxScale);
        SetMissionType(MissionSpot.MissionType.None);
    }

    public void SetMissionType(MissionSpot.MissionType missionType)
    {
        foreach (var icon in _icons)
        {
            // Every entry is toggled, so None leaves active only the entries registered for None,
            // if there are any.
            icon.Icon.SetActive(icon.Type == missionType);
        }
    }

    private void LateUpdate()
    {
        if (_started)
        {
            // The distance is clamped to 10–6000, reduced by the minimum and divided by the
            // maximum. With the defaults, 3010 gives 0.5 and a scale of 150, while 6000 gives
            // 5990/6000 ≈ 0.998.
            var scale = (Mathf.Clamp(Vector3.Distance(transform.position, _cameraTransform.position), _minDistance, _maxDistance) - _minDistance) / _maxDistance;
            transform.localScale = Vector3.Lerp(_scaleMin, _scaleMax, scale);
            // Only the yaw is copied, and it is read from the camera's local rotation.
            transform.localRotation = Quaternion.Euler(0, _cameraTransform.localRotation.eulerAngles.y, 0);
        }
        else if (Camera.main != null)
        {
            // The camera is cached once, on the first frame a main camera exists; until then the
            // icon is neither scaled nor turned.
            _cameraTransform = Camera.main.transform;
            _started = true;
        }
    }
}
