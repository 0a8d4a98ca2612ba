using UnityEngine;

/// <summary>
/// An arc on the speed dial over the airplane's cruise band, or over its danger band.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class SpeedHelper : MonoBehaviour
{
    /// <summary>
    /// The dial maps minValue..maxValue to minAngleDegrees..maxAngleDegrees; the arc starts at
    /// the band's start and fills the band's share of a full turn.
    /// </summary>
    public void SetValues(AirplaneData airplane, bool cruise, float maxValue, float minValue, float minAngleDegrees, float maxAngleDegrees)
    {
        float from = Mathf.InverseLerp(minValue, maxValue, cruise ? airplane.CruiseSpeedStart : airplane.DangerSpeedStart);
        float to = Mathf.InverseLerp(minValue, maxValue, cruise ? airplane.CruiseSpeedEnd : airplane.DangerSpeedEnd);
        transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Lerp(minAngleDegrees, maxAngleDegrees, from));
        GetComponent<UISprite>().fillAmount = (to - from) * (maxAngleDegrees - minAngleDegrees) / 360f;
    }
}
