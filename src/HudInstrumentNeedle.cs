/*
 * Rotates a gauge needle to show a value and flashes an alert on low speed. Init stores the
 * starting rotation and sets up the cruise and danger speed markers for the equipped airplane, so
 * it must run before SetNeedleValue. SetNeedleValue then maps the value linearly onto the angle
 * range.
 */
using UnityEngine;

public class HudInstrumentNeedle : MonoBehaviour {
    [SerializeField]
    private float _minValue;
    [SerializeField]
    private float _maxValue = 1f;
    [SerializeField]
    private float _minAngleDegrees;
    [SerializeField]
    private float _maxAngleDegrees = 360f;
    [SerializeField]
    private Vector3 _rotationAxis = new Vector3(0f, 0f, 1f);

    [SerializeField] private SpeedHelper _cruiseSpeed;
    [SerializeField] private SpeedHelper _dangerSpeed;

    [SerializeField] private TweenAlpha _alertTween;

    private Quaternion _initialRotation = Quaternion.identity;

    public void Init() {
        _rotationAxis.Normalize();
        _initialRotation = gameObject.transform.localRotation;
        _cruiseSpeed.SetValues(App.User.SelectedAirplane, true, _maxValue, _minValue, _minAngleDegrees, _maxAngleDegrees);
        _dangerSpeed.SetValues(App.User.SelectedAirplane, false, _maxValue, _minValue, _minAngleDegrees, _maxAngleDegrees);
    }

    public void SetNeedleValue(float instrumentValue, float altitude) {
        // The alert starts when speed falls below the airplane's cruise start while altitude is
        // above 10. It starts only if not already running, and is rewound and disabled otherwise.
        if(instrumentValue < App.User.SelectedAirplane.CruiseSpeedStart && altitude > 10f) {
            if(!_alertTween.enabled)
                _alertTween.PlayForward();
        }
        else {
            if(_alertTween.enabled) {
                _alertTween.ResetToBeginning();
                _alertTween.enabled = false;
            }
        }

        instrumentValue = Mathf.Clamp(instrumentValue, _minValue, _maxValue);

        // For example, a range of 0 to 200 with angles 0 to 270 maps 50 to 0.25 and then 67.5
        // degrees.
        float value = (instrumentValue - _minValue) / (_maxValue - _minValue);
        value = Mathf.Clamp(value, 0f, 1f);

        float zAngle = _minAngleDegrees + ((_maxAngleDegrees - _minAngleDegrees) * value);

        // Resetting to the initial rotation first makes each call set an absolute angle, instead
        // of adding to the previous one.
        gameObject.transform.localRotation = _initialRotation;

        gameObject.transform.Rotate(_rotationAxis, zAngle);
    }
}
