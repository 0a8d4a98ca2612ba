/*
 * Controls a loading screen. RemoveSplash unloads the main texture of every UITexture under the
 * splash object, inactive ones included, and then destroys it. Enabling this object restarts each
 * child UITweener from its beginning.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
	[SerializeField] private GameObject _ios;
	[SerializeField] private GameObject _android;
	[SerializeField] private GameObject _splashIos;
	[SerializeField] private GameObject _splashAndroid;
	
	private GameObject _splash;

	private void Awake()
	{
	}

	public void RemoveSplash()
	{
		if (_splash == null)
		{
			return;
		}
		
		var textures = _splash.GetComponentsInChildren<UITexture>(true);
		foreach (var texture in textures)
		{
			Resources.UnloadAsset(texture.mainTexture);
		}
		
		DestroyImmediate(_splash);
		_splash = null;
	}

	private void OnEnable()
	{
		var tweens = GetComponentsInChildren(typeof(UITweener));
		foreach (UITweener t in tweens)
		{
			t.ResetToBeginning();
			t.Play(true);
		}
	}
}
