using System;
using UnityEngine;

public class RadioMsgController : MonoBehaviour
{
    public event Action<RadioMsg> DisplayMessageEvent;

    public void EnqueueMsg(RadioMsg msg)
    {
        throw new NotImplementedException();
    }

    public void Clear()
    {
        throw new NotImplementedException();
    }
}
