// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar: plain stand-ins. The bar holds its value,
// runs onChange when it changes and shows it on the foreground (a sprite's fillAmount); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public delegate void OnDragFinished();

    public static UIProgressBar current;

    public OnDragFinished onDragFinished;
    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set
        {
            float before = this.value;
            mValue = Mathf.Clamp01(value);
            if (before == this.value) return;
            ForceUpdate();
            if (current == null && isActiveAndEnabled)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }

    protected void Start()
    {
        OnStart();
    }

    protected virtual void OnStart()
    {
        ForceUpdate();
    }

    // Shows the value on the foreground.
    protected void ForceUpdate()
    {
        UISprite sprite = mFG as UISprite;
        if (sprite != null) sprite.fillAmount = value;
    }
}

public class UISlider : UIProgressBar
{
    protected void OnPressForeground(GameObject go, bool isPressed)
    {
        if (!isPressed && onDragFinished != null) onDragFinished();
    }

    protected void OnDragForeground(GameObject go, Vector2 delta)
    {
        if (mFG == null || mFG.width <= 0) return;
        value = mValue + delta.x / mFG.width;
    }
}

public class UIScrollBar : UISlider
{
}
