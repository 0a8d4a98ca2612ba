// Stand-in for NGUI's UIButton: a plain stand-in. A click (the OnClick message) runs its onClick
// delegates; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}
