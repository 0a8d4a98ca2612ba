/*
 * Fades the overlay's alpha toward 1 or 0 over _fadeTime and returns the coroutine so callers can
 * yield until it ends.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A black sprite over everything that fades in and out in real time.
/// </summary>
public class ScreenOverlay : MonoBehaviour
{
    [SerializeField] private UISprite _overlay;
    [SerializeField] private float _fadeTime = 0.5f;

    public Coroutine FadeToBlack()
    {
        return StartCoroutine(Fade(1f));
    }

    public Coroutine FadeFromBlack()
    {
        return StartCoroutine(Fade(0f));
    }

    private IEnumerator Fade(float to)
    {
        _overlay.gameObject.SetActive(true);
        float from = _overlay.alpha;
        // Unscaled time keeps the fade moving while the game is paused; starting from the current
        // alpha lets a fade begin midway.
        for (float t = 0f; t < _fadeTime; t += Time.unscaledDeltaTime)
        {
            _overlay.alpha = Mathf.Lerp(from, to, t / _fadeTime);
            yield return null;
        }
        _overlay.alpha = to;
        // The sprite ends at the exact target and is switched off only when fully clear.
        _overlay.gameObject.SetActive(to > 0f);
    }
}
