using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The missions a spot offers: one item each with its description, reward and a note when the
/// plane is too small to carry everyone at once; clicking an item raises EventMissionSelected.
/// </summary>
public class FreeFlightMissionScreen : MonoBehaviour
{
    public event Action<FreeFlightObjective> EventMissionSelected;

    /// <summary>
    /// Each item holds the description, reward and small-plane labels, in that order.
    /// </summary>
    [SerializeField]
    private List<GameObject> _items;

    private List<FreeFlightObjective> _objectives;

    public void ShowWindow(bool show)
    {
        gameObject.SetActive(show);
    }

    public void HideWindow()
    {
        ShowWindow(false);
    }

    public void SetUpList(List<FreeFlightObjective> objectives)
    {
        _objectives = objectives;
        for (int i = 0; i < _items.Count; i++)
        {
            _items[i].SetActive(i < objectives.Count);
            if (i < objectives.Count)
            {
                UILabel[] labels = _items[i].GetComponentsInChildren<UILabel>(true);
                labels[0].text = objectives[i].GetDescription();
                labels[1].text = string.Format("Reward: {0:N0}", objectives[i].GetReward());
                labels[2].gameObject.SetActive(!objectives[i].IsAirplaneAble());
                UIEventListener.Get(_items[i]).onClick = ItemClicked;
            }
        }
    }

    void ItemClicked(GameObject item)
    {
        if (EventMissionSelected != null)
        {
            EventMissionSelected(_objectives[_items.IndexOf(item)]);
        }
    }
}
