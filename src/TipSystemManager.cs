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
    // When each tip was last hidden; a show asked before that is dropped.
    private readonly Dictionary<string, float> _hidden = new Dictionary<string, float>();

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
    /// Shows the tip after the delay in seconds, unless tips are disabled, it is done or it is
    /// hidden meanwhile.
    /// </summary>
    public static void ShowTip(string key, float delay)
    {
        Tip tip = GetTip(key);
        float asked = Time.time;
        if (Enabled && tip != null && !IsTipDone(key))
        {
            _instance.StartCoroutine(After(delay, () =>
            {
                float hidden;
                if (!IsTipDone(key) && !(_instance._hidden.TryGetValue(key, out hidden) && hidden >= asked))
                {
                    tip.Show();
                }
            }));
        }
    }

    /// <summary>
    /// After the delay, a shown tip is hidden and done.
    /// </summary>
    public static void Hide(string key, float delay)
    {
        Tip tip = GetTip(key);
        if (tip != null)
        {
            _instance.StartCoroutine(After(delay, () =>
            {
                _instance._hidden[key] = Time.time;
                if (tip != null && tip.IsShown)
                {
                    tip.TipDone();
                }
            }));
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
