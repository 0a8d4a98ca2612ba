using UnityEngine;

/// <summary>
/// The rising air currents, its children: a glider gets them at random places in the area, other
/// planes none.
/// </summary>
public class PushUpAirCurrents : MonoBehaviour
{
    /// <summary>
    /// Half the size of the area, around this object.
    /// </summary>
    [SerializeField]
    private Vector3 _area = new Vector3(3000f, 0f, 3000f);

    public void PlaceCurrentsRandom()
    {
        foreach (Transform current in transform)
        {
            current.position = transform.position + Vector3.Scale(_area, new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)));
            current.gameObject.SetActive(true);
        }
    }

    public void DeactivateAllCurrents()
    {
        foreach (Transform current in transform)
        {
            current.gameObject.SetActive(false);
        }
    }
}
