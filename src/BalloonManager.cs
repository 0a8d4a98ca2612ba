using System;
using UnityEngine;

public class BalloonManager : MonoBehaviour
{
    public event Action EventBalloonAquired;

    public void PlaceLoonsRandom()
    {
        throw new NotImplementedException();
    }
}
