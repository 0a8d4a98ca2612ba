// Stand-in for NGUI's UIScrollView, SpringPanel and UICenterOnChild: plain stand-ins, nothing is drawn or
// clipped. The view is a fixed window (a serialized width) centred where the scroll view started;
// scrolling moves the scroll view's transform, which carries its children. The game's lists scroll
// horizontally, so centring moves along x only and at once (no spring).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public UIProgressBar horizontalScrollBar;

    [SerializeField] private float mViewWidth = 1280f;
    [SerializeField] private Vector3 mMoved; // how far the content has moved since it started

    // The view's centre, in the parent's space: where the scroll view started.
    internal Vector3 ViewStart
    {
        get { return transform.localPosition - mMoved; }
    }

    public bool shouldMoveHorizontally
    {
        get
        {
            bool any = false;
            float min = 0f, max = 0f;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf) continue;
                Collider2D box = child.gameObject.collider2D;
                UIWidget widget = child.GetComponent<UIWidget>();
                float x = transform.InverseTransformPoint(box != null ? box.bounds.center : child.position).x;
                float half = 0f;
                if (box != null) half = box.bounds.extents.x / Mathf.Abs(transform.lossyScale.x);
                else if (widget != null) half = widget.width * Mathf.Abs(child.localScale.x) * 0.5f;
                min = any ? Mathf.Min(min, x - half) : x - half;
                max = any ? Mathf.Max(max, x + half) : x + half;
                any = true;
            }
            return any && max - min > mViewWidth;
        }
    }

    public void ResetPosition()
    {
        transform.localPosition = transform.localPosition - mMoved;
        mMoved = Vector3.zero;
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition = transform.localPosition + relative;
        mMoved = mMoved + relative;
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();
}

public class UICenterOnChild : MonoBehaviour
{
    public SpringPanel.OnFinished onFinished;

    private GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    void OnEnable()
    {
        if (mCenteredObject == null) Recenter();
    }

    void Start()
    {
        if (mCenteredObject == null) Recenter();
    }

    // Centres on the active child nearest the view's centre.
    public void Recenter()
    {
        UIScrollView view = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (view == null) return;
        Transform parent = view.transform.parent;
        Vector3 center = parent == null ? view.ViewStart : parent.TransformPoint(view.ViewStart);
        Transform closest = null;
        float best = float.MaxValue;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeInHierarchy) continue;
            float distance = Vector3.Distance(child.position, center);
            if (distance < best)
            {
                best = distance;
                closest = child;
            }
        }
        if (closest != null) CenterOn(closest);
    }

    public void CenterOn(Transform target)
    {
        UIScrollView view = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (view != null && target != null)
        {
            Transform parent = view.transform.parent;
            Vector3 at = parent == null ? target.position : parent.InverseTransformPoint(target.position);
            view.MoveRelative(new Vector3(view.ViewStart.x - at.x, 0f, 0f));
        }
        mCenteredObject = target == null ? null : target.gameObject;
        if (onFinished != null) onFinished();
    }
}
