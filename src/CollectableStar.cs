using System;
using UnityEngine;

/// <summary>
/// A star to pick up by flying through it, once.
/// </summary>
public class CollectableStar : MonoBehaviour
{
    public event Action<CollectableStar> EventCollected;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("AirplaneBody"))
        {
            gameObject.SetActive(false);
            if (EventCollected != null)
            {
                EventCollected(this);
            }
        }
    }
}
