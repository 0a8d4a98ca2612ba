/*
 * Shows and hides a tip by toggling its object; TipDone stores a "TipDone"-plus-key flag in
 * PlayerPrefs, then hides it.
 */
using UnityEngine;

/// <summary>
/// A tip shows by activating its object.
/// </summary>
public class Tip : MonoBehaviour
{
    [SerializeField] private string _key;

    public string Key { get { return _key; } }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public void TipDone()
    {
        // TipSystemManager.IsTipDone reads this flag, so a done tip is never shown again.
        PlayerPrefs.SetInt("TipDone" + _key, 1);
        PlayerPrefs.Save();
        Hide();
    }
}
