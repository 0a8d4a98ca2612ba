/*
 * Keeps a pool of icon sprites cloned from a template, one per radar item, each placed at the
 * item's position turned by the heading. The scale label and the alert tween are set separately by
 * their own calls.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the radar: one icon per item, turned with the heading, and the scale.
/// </summary>
public class RadarUIController : MonoBehaviour
{
    [SerializeField] private UILabel _scaleLabel;
    [SerializeField] private UISprite _icon;
    [SerializeField] private TweenAlpha _alert;

    private readonly List<UISprite> _icons = new List<UISprite>();

    public void UpdateScaleLabel(int scale)
    {
        _scaleLabel.text = "x" + scale;
    }

    public void PlayRadarAlert()
    {
        _alert.ResetToBeginning();
        _alert.PlayForward();
    }

    public void UpdateRadar(List<MissionRadar.RadarItem> items, float headingDegrees)
    {
        // The pool grows to the largest item count seen and never shrinks; spare icons are hidden
        // below.
        while (_icons.Count < items.Count)
        {
            UISprite icon = (UISprite)Instantiate(_icon);
            icon.transform.parent = transform;
            _icons.Add(icon);
        }
        // A turn about z: with a heading of 90, an item at (10, 0) lands at (0, 10).
        Quaternion turn = Quaternion.Euler(0f, 0f, headingDegrees);
        for (int i = 0; i < _icons.Count; i++)
        {
            bool shown = i < items.Count;
            _icons[i].gameObject.SetActive(shown);
            if (shown)
            {
                _icons[i].transform.localPosition = turn * new Vector3(items[i].Position.x, items[i].Position.y, 0f);
                // The sprite name is the state's name in lower case, plus " far" for items on the
                // edge.
                _icons[i].spriteName = items[i].State.ToString().ToLower() + (items[i].OnEdge ? " far" : "");
            }
        }
    }
}
