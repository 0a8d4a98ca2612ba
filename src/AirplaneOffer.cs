using System;
using UnityEngine;

public class AirplaneOffer : MonoBehaviour
{
    public event Action EventBought;

    public void ShowOffer()
    {
        throw new NotImplementedException();
    }
}
