using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the scenery copies and keeps those that left the view, inactive, for the same prefab.
/// </summary>
public class SceneGameObjectPool
{
    private static readonly SceneGameObjectPool _pool = new SceneGameObjectPool();

    // Every copy made, with its prefab; an inactive one is free.
    private Dictionary<GameObject, GameObject> _copies = new Dictionary<GameObject, GameObject>();
    private List<GameObject> _pending = new List<GameObject>();
    private List<float> _pendingTimes = new List<float>();

    public static SceneGameObjectPool Pool { get { return _pool; } }

    // The copies in the scene and active.
    public int Count
    {
        get
        {
            int count = 0;
            foreach (GameObject copy in _copies.Keys)
            {
                if (copy != null && copy.activeSelf)
                {
                    count++;
                }
            }
            return count;
        }
    }

    public UnityEngine.Object Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        ReturnDue();
        GameObject instance = null;
        List<GameObject> gone = new List<GameObject>();
        foreach (KeyValuePair<GameObject, GameObject> copy in _copies)
        {
            if (copy.Key == null)
            {
                gone.Add(copy.Key); // a scene load destroyed it
            }
            else if (instance == null && copy.Value == prefab && !copy.Key.activeSelf)
            {
                instance = copy.Key;
            }
        }
        foreach (GameObject copy in gone)
        {
            _copies.Remove(copy);
        }
        if (instance == null)
        {
            instance = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
            _copies[instance] = prefab;
        }
        instance.transform.position = position;
        instance.transform.rotation = rotation;
        instance.SetActive(true);
        return instance;
    }

    // Returns the copy to the pool after the delay in seconds, checked at the next call.
    public void Destroy(GameObject instance, float delay)
    {
        _pending.Add(instance);
        _pendingTimes.Add(Time.time + delay);
        ReturnDue();
    }

    private void ReturnDue()
    {
        for (int i = _pending.Count - 1; i >= 0; i--)
        {
            if (_pendingTimes[i] <= Time.time)
            {
                if (_pending[i] != null)
                {
                    _pending[i].SetActive(false);
                }
                _pending.RemoveAt(i);
                _pendingTimes.RemoveAt(i);
            }
        }
    }
}
