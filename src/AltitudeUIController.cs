/*
 * Shows an altitude given in meters as a zero-padded whole-feet label and as a bar filled to
 * altitude over _maxAltitude.
 */
using System;
using UnityEngine;

public class AltitudeUIController : MonoBehaviour {
    [SerializeField]
    private UIProgressBar _altitudeBar;
    [SerializeField]
    private UILabel _altitudeLabel;
    [SerializeField]
    private float _maxAltitude;

    public void SetInfo(float altitude) {
        _altitudeLabel.text = String.Format("{0:00000}ft", Mathf.FloorToInt(altitude * Conversions.MetersToFeet));
        _altitudeBar.value = altitude / _maxAltitude;
    }
}
