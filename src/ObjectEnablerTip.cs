using System;
using UnityEngine;

public class ObjectEnablerTip : Tip
{
    public GameObject TipObject { get { throw new NotImplementedException(); } }
}
