// Stand-in for Unity's UnityEngine.Input: the tilt holds what the host sets; the host presses no keys.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();

        public static Vector3 acceleration { get; set; }

        public static bool GetKey(KeyCode key)
        {
            return _keys.Contains(key);
        }

        internal static void Reset()
        {
            _keys.Clear();
            acceleration = new Vector3(0f, 0f, -1f);
        }
    }
}
