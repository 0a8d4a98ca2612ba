using System;
using UnityEngine;

public class ScreenOverlay : MonoBehaviour
{
    public Coroutine FadeToBlack()
    {
        throw new NotImplementedException();
    }

    public Coroutine FadeFromBlack()
    {
        throw new NotImplementedException();
    }
}
