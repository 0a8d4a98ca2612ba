using UnityEngine;

/// <summary>
/// Enables and disables a set of game objects.
/// </summary>
public class ObjectsEnabler : MonoBehaviour 
{
	[SerializeField]
	private GameObject[] _objects;
	
	/// <summary>
	/// Enable target GameObjects.
	/// </summary>
	public void Enable()
	{
		// Each entry in the list must be set, since the loop does not skip nulls.
		foreach (var go in _objects)
			go.SetActive(true);
	}

	/// <summary>
	/// Disable target GameObjects.
	/// </summary>
	public void Disable()
	{
		foreach (var go in _objects)
			go.SetActive(false);
	}
}
