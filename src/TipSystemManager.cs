using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tips of the current scene, found among its children by key. A tip that was shown and
/// hidden is done and never shows again; done tips are kept in PlayerPrefs.
/// </summary>
public class TipSystemManager : MonoBehaviour
{
    private static TipSystemManager _instance;
    private readonly Dictionary<string, Tip> _tips = new Dictionary<string, Tip>();

    public static bool Enabled { get; set; }

    private void Awake()
    {
        _instance = this;
        foreach (Tip tip in GetComponentsInChildren<Tip>(true))
        {
            _tips[tip.Key] = tip;
        }
    }

    /// <summary>
    /// Shows the tip after the delay in seconds, unless tips are disabled or it is done by then (a
    /// hide makes it done).
    /// </summary>
    public static void ShowTip(string key, float delay)
    {
        Tip tip = GetTip(key);
        if (Enabled && tip != null && !IsTipDone(key))
        {
            _instance.StartCoroutine(After(delay, () =>
            {
                if (!IsTipDone(key))
                {
                    tip.Show();
                }
            }));
        }
    }

    /// <summary>
    /// After the delay, or at once when it is 0, the tip is hidden and done, whether it showed or not.
    /// </summary>
    public static void Hide(string key, float delay)
    {
        Tip tip = GetTip(key);
        if (tip == null)
        {
            return;
        }
        if (delay <= 0f)
        {
            tip.TipDone();
        }
        else
        {
            _instance.StartCoroutine(After(delay, tip.TipDone));
        }
    }

    public static bool IsTipDone(string key)
    {
        return PlayerPrefs.GetInt("TipDone" + key, 0) == 1;
    }

    public static Tip GetTip(string key)
    {
        Tip tip;
        if (_instance == null || !_instance._tips.TryGetValue(key, out tip))
        {
            return null;
        }
        return tip;
    }

    private static IEnumerator After(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }
}
