using System;
using UnityEngine;

/// <summary>
/// The balloons, its children, at random places in the area; the airplane collects one by flying
/// within reach of it.
/// </summary>
public class BalloonManager : MonoBehaviour
{
    public event Action EventBalloonAquired;

    /// <summary>
    /// Half the size of the area, around this object.
    /// </summary>
    [SerializeField]
    private Vector3 _area = new Vector3(3000f, 100f, 3000f);

    [SerializeField]
    private float _reach = 30f;

    private Airplane _airplane;

    public void PlaceLoonsRandom()
    {
        foreach (Transform balloon in transform)
        {
            balloon.position = transform.position + Vector3.Scale(_area, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)));
            balloon.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A collected balloon is gone and counts toward the user's balloon total.
    /// </summary>
    private void Update()
    {
        if (_airplane == null)
        {
            _airplane = FindObjectOfType<Airplane>();
            return;
        }
        foreach (Transform balloon in transform)
        {
            if (balloon.gameObject.activeSelf && Vector3.Distance(balloon.position, _airplane.Position) < _reach)
            {
                balloon.gameObject.SetActive(false);
                App.User.TotalLoons++;
                if (EventBalloonAquired != null)
                {
                    EventBalloonAquired();
                }
            }
        }
    }
}
