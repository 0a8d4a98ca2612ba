/*
 * Drives a UISprite's fill amount along an animation curve, using the time elapsed since the
 * sprite was last enabled.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class AutoFillSprite : MonoBehaviour {
    [SerializeField] private AnimationCurve _curve;

    private UISprite _sprite;
    
    private float _elapsedTime;

    void Awake() {
        _sprite = GetComponent<UISprite>();
    }

    void OnEnable() {
        _elapsedTime = 0.0f;
        _sprite.fillAmount = _curve.Evaluate(0.0f);
    }

    void Update() {
        _sprite.fillAmount = _curve.Evaluate(_elapsedTime += Time.deltaTime);
    }
}
