/*
 * Counts a UILabel's number from its last settled value to a target over unscaled time, so it
 * keeps counting while timeScale is zero.
 */
using UnityEngine;

public class AnimatedNumericalText : MonoBehaviour {
    [SerializeField]
    private string _stringFormat;

    private UILabel _myLabel;
    private float _currentValue;
    private float _goalValue;

    private float _animationTime;
    private float _currentAnimationTime;
    private bool _animating;

    void Awake() {
        _myLabel = GetComponent<UILabel>();
        _animating = false;
        _currentValue = 0.0f;
    }

    void Update() {
        if(_animating) {
            _currentAnimationTime += Time.unscaledDeltaTime;
            // Shows the rounded interpolation each frame; going from 0 to 100 over 1 s shows 25 at
            // 0.25 s. At the end it shows the exact goal and stops.
            if(_currentAnimationTime < _animationTime) {
                int displayValue = Mathf.RoundToInt(Mathf.Lerp(_currentValue, _goalValue, _currentAnimationTime / _animationTime));
                _myLabel.text = string.Format(_stringFormat, displayValue);
            } else {
                _currentValue = _goalValue;
                _myLabel.text = string.Format(_stringFormat, _currentValue);
                _animating = false;
            }
        }
    }

    public void SetNonAnimatedValue(int setValue) {
        _currentValue = setValue;
        _myLabel.text = string.Format(_stringFormat, _currentValue);
    }

    /// <summary>
    /// The count starts from _currentValue, which changes only when an animation finishes or a
    /// non-animated value is set. A call mid-animation therefore restarts from the last settled
    /// value.
    /// </summary>
    public void SetValue(float setValue, float animationTime = 1.0f) {
        _animating = true;
        _animationTime = animationTime;
        _currentAnimationTime = 0f;
        _goalValue = setValue;
    }

    
}
