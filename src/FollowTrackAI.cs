using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flies its track, the points in order, at its speed; it waits paused until it is resumed.
/// </summary>
public class FollowTrackAI : MonoBehaviour
{
    [SerializeField] private List<Transform> _track;
    [SerializeField] private float _speed = 40f;

    private bool _paused = true;
    private int _next = 1;

    public bool Finished { get { return _next >= _track.Count; } }

    /// <summary>
    /// What is left to fly: to the next point, then along the rest of the track.
    /// </summary>
    public float RemainingDistance
    {
        get
        {
            if (Finished)
            {
                return 0f;
            }
            float left = Vector3.Distance(transform.position, _track[_next].position);
            for (int i = _next + 1; i < _track.Count; i++)
            {
                left += Vector3.Distance(_track[i - 1].position, _track[i].position);
            }
            return left;
        }
    }

    public void Pause()
    {
        _paused = true;
    }

    public void Resume()
    {
        _paused = false;
    }

    private void Start()
    {
        transform.position = _track[0].position;
    }

    private void Update()
    {
        float step = _speed * Time.deltaTime;
        while (!_paused && !Finished && step > 0f)
        {
            Vector3 to = _track[_next].position - transform.position;
            if (to.magnitude > step)
            {
                transform.position += to.normalized * step;
                transform.rotation = Quaternion.LookRotation(to);
                return;
            }
            transform.position = _track[_next].position;
            step -= to.magnitude;
            _next++;
        }
    }
}
