using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits above the screens: shows one at a time and goes back to the ones it hid.
/// </summary>
public class ScreenController : MonoBehaviour
{
    private readonly List<UIScreen> _history = new List<UIScreen>();
    private UIScreen _current;

    public T ShowScreen<T>() where T : UIScreen
    {
        T screen = GetScreen<T>();
        if (_current != screen)
        {
            if (_current != null && _current.IsActive())
            {
                _history.Add(_current);
                _current.Hide();
            }
            _current = screen;
        }
        screen.Show();
        return screen;
    }

    /// <summary>
    /// The screen of that type among the children, shown or not; null when there is none.
    /// </summary>
    public T GetScreen<T>() where T : UIScreen
    {
        T[] screens = GetComponentsInChildren<T>(true);
        return screens.Length > 0 ? screens[0] : null;
    }

    public void Back()
    {
        if (_history.Count == 0)
        {
            return;
        }
        UIScreen previous = _history[_history.Count - 1];
        _history.RemoveAt(_history.Count - 1);
        if (_current != null)
        {
            _current.Hide();
        }
        _current = previous;
        previous.Show();
    }
}
