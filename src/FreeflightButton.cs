/*
 * Free-flight entry button that stays locked while total stars are below the required count. A
 * click reports the configured mission only when unlocked.
 */
using System;
using UnityEngine;

public class FreeflightButton : MonoBehaviour {
    [SerializeField]
    private UILabel _starsNeededlabel;
    [SerializeField]
    private UILabel _ballonCountlabel;
    [SerializeField]
    private GameObject _lockedGroup;

    [SerializeField]
    private MissionData _freeFlightMission;

    public Action<MissionData> EventSelected;

    public void Setup(int starsNeeded) {
        _starsNeededlabel.text = starsNeeded.ToString();
        // For example, 12 stars with 15 needed shows the lock group.
        _lockedGroup.SetActive(App.User.TotalStars() < starsNeeded);
        _ballonCountlabel.text = App.User.TotalLoons.ToString();
    }

    public void OnClick() {
        if(!_lockedGroup.activeInHierarchy && EventSelected != null) {
            EventSelected(_freeFlightMission);
        }
    }
}
