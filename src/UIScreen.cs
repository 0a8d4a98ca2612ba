using UnityEngine;

/// <summary>
/// A screen is shown and hidden by activating its object.
/// </summary>
public class UIScreen : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }
}
