using System;
using UnityEngine;

public class FollowTrackAI : MonoBehaviour
{
    public void Pause()
    {
        throw new NotImplementedException();
    }

    public void Resume()
    {
        throw new NotImplementedException();
    }
}
