using UnityEngine;

/// <summary>
/// The free-flight entry of a region page (its button, flight-time label and lock group): the list
/// makes every page from one template, so the entry stays only on the page of a region that has a
/// free-flight mission.
/// </summary>
public class FreeFlightEntry : MonoBehaviour
{
    private void Start()
    {
        RegionData region = (RegionData)Ui.Get(GetComponentInParent<MissionButtonsListItem>(), "_region");
        gameObject.SetActive(region.FreeFlight.Mission != null);
    }
}
