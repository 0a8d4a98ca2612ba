using System;
using UnityEngine;

public class ItemData : ScriptableObject
{
    public string UniqueId { get { throw new NotImplementedException(); } }

    public string Name { get { throw new NotImplementedException(); } }

    public Texture2D Thumbnail2D { get { throw new NotImplementedException(); } }

    public StoreItem StoreItem { get { throw new NotImplementedException(); } }

    public virtual void OnBeforeSerialize()
    {
        throw new NotImplementedException();
    }
}
