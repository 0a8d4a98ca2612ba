using System;
using UnityEngine;

/// <summary>
/// Something the store sells; its store entry is found in the App's store.
/// </summary>
public class ItemData : ScriptableObject
{
    [SerializeField] private string _uniqueId;
    [SerializeField] private string _name;
    [SerializeField] private Texture2D _thumbnail;

    public string UniqueId { get { return _uniqueId; } }

    public string Name { get { return _name; } }

    public Texture2D Thumbnail2D { get { return _thumbnail; } }

    public StoreItem StoreItem
    {
        get
        {
            foreach (StoreItem item in App.Store.GetItems<StoreItem>())
            {
                if (item.Item == this)
                {
                    return item;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Gives the item an id before it is saved, if it has none.
    /// </summary>
    public virtual void OnBeforeSerialize()
    {
        if (string.IsNullOrEmpty(_uniqueId))
        {
            _uniqueId = Guid.NewGuid().ToString();
        }
    }
}
