using UnityEngine;

/// <summary>
/// A tip that shows an object kept elsewhere, such as a pointer placed on a list page.
/// </summary>
public class ObjectEnablerTip : Tip
{
    [SerializeField] private GameObject _tipObject;

    public GameObject TipObject { get { return _tipObject; } }

    public override void Show()
    {
        _tipObject.SetActive(true);
    }

    public override void Hide()
    {
        _tipObject.SetActive(false);
    }
}
