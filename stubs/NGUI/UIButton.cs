// Stand-in for NGUI's UIButton: a plain stand-in that only remembers whether it is enabled; taps reach
// the game through the host, nothing is drawn.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    [SerializeField] private bool mIsEnabled = true;

    public bool isEnabled
    {
        get { return mIsEnabled; }
        set { mIsEnabled = value; }
    }
}
