// Stand-in for Unity's UnityEngine.AnimationCurve and UnityEngine.Keyframe (plain C#, no engine; linear evaluation).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve()
        {
            keys = new Keyframe[0];
        }

        /// <summary>
        /// Draws straight lines between keys, unlike Unity, which follows each key's tangents.
        /// </summary>
        public float Evaluate(float time)
        {
            int count = keys.Length;
            if (count == 0)
                return 0f;
            if (time <= keys[0].time)
                return keys[0].value;
            if (time >= keys[count - 1].time)
                return keys[count - 1].value;
            for (int i = 1; i < count; i++)
            {
                Keyframe b = keys[i];
                if (time <= b.time)
                {
                    Keyframe a = keys[i - 1];
                    float span = b.time - a.time;
                    if (span <= 0f)
                        return b.value;
                    return a.value + (b.value - a.value) * ((time - a.time) / span);
                }
            }
            return keys[count - 1].value;
        }
    }
}
