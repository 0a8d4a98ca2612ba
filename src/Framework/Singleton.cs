using System;
using UnityEngine;

namespace Framework
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static bool IsValid { get { throw new NotImplementedException(); } }
    }
}
