using System;
using UnityEngine;

public class Tip : MonoBehaviour
{
    public void TipDone()
    {
        throw new NotImplementedException();
    }
}
