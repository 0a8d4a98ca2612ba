using System;
using UnityEngine;

public class LevelData : ScriptableObject
{
    public string UniqueId { get { throw new NotImplementedException(); } }

    public int Number { get { throw new NotImplementedException(); } }

    public RegionData Region { get { throw new NotImplementedException(); } }

    public bool IsCompleted { get { throw new NotImplementedException(); } }

    public int NumberOfStars { get { throw new NotImplementedException(); } }

    public void Win(bool star1, bool star2, bool star3)
    {
        throw new NotImplementedException();
    }
}
