/*
 * Instantiates an airplane's flight prefab at a spawn point and initialises its Airplane component
 * with the data. SetControlType then replaces every AirplaneController the airplane has with a
 * single new one of type T.
 */
using UnityEngine;

/// <summary>
/// Creates the selected airplane's flight prefab and swaps its controllers.
/// </summary>
public class AirplaneSpawner : MonoBehaviour
{
    public Airplane SpawnAirplane(AirplaneData airplane, Transform spawnPoint)
    {
        GameObject instance = (GameObject)Instantiate(airplane.Airplane, spawnPoint.position, spawnPoint.rotation);
        // The prefab must carry an Airplane component.
        Airplane spawned = instance.GetComponent<Airplane>();
        spawned.Init(airplane);
        return spawned;
    }

    public T SetControlType<T>(Airplane airplane) where T : AirplaneController
    {
        foreach (AirplaneController controller in airplane.GetComponents<AirplaneController>())
        {
            // DestroyImmediate removes each old controller at once, so the new one is never
            // alongside the old ones, even for the rest of the frame.
            DestroyImmediate(controller);
        }
        return airplane.gameObject.AddComponent<T>();
    }
}
