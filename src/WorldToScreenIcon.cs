using UnityEngine;

/// <summary>
/// A HUD icon kept over its target's place on the screen, hidden when the target is behind.
/// </summary>
public class WorldToScreenIcon : MonoBehaviour
{
    private Transform _target;

    public void SetTarget(Transform target)
    {
        _target = target;
    }

    private void LateUpdate()
    {
        Camera camera = Camera.main;
        if (_target == null || camera == null)
        {
            return;
        }
        Vector3 screen = camera.WorldToScreenPoint(_target.position);
        float ratio = NGUITools.FindInParents<UIRoot>(gameObject).activeHeight / (float)Screen.height;
        transform.localPosition = new Vector3((screen.x - Screen.width * 0.5f) * ratio, (screen.y - Screen.height * 0.5f) * ratio, 0f);
        GetComponent<UIWidget>().enabled = screen.z > 0f;
    }
}
