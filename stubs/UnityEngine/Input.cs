// Stand-in for Unity's UnityEngine.Input: tilt, axes and keys hold what the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97,
        D = 100,
        E = 101,
        G = 103,
        Q = 113,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        private static readonly Dictionary<KeyCode, int> _keys = new Dictionary<KeyCode, int>();

        public static Vector3 acceleration { get; set; }

        public static float GetAxis(string axisName)
        {
            float value;
            return _axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static void SetAxis(string axisName, float value)
        {
            _axes[axisName] = value;
        }

        public static bool GetKey(KeyCode key)
        {
            return _keys.ContainsKey(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return _keys.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        /// <summary>Host side: holds a key down (GetKeyDown is true during the next frame) or lets it go.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (!down) _keys.Remove(key);
            else if (!_keys.ContainsKey(key)) _keys[key] = Time.frameCount + 1;
        }

        internal static void Reset()
        {
            _axes.Clear();
            _keys.Clear();
            acceleration = new Vector3(0f, 0f, -1f);
        }
    }
}
