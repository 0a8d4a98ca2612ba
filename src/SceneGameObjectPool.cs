using System;
using UnityEngine;

public class SceneGameObjectPool
{
    public static SceneGameObjectPool Pool { get { throw new NotImplementedException(); } }

    public UnityEngine.Object Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        throw new NotImplementedException();
    }

    public void Destroy(GameObject instance, float delay)
    {
        throw new NotImplementedException();
    }
}
