// Stand-in for Unity's UnityEngine.AnimationCurve and UnityEngine.Keyframe (plain C#, no engine; linear evaluation).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve()
        {
            keys = new Keyframe[0];
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            if (keys == null)
            {
                this.keys = new Keyframe[0];
            }
            else
            {
                this.keys = new Keyframe[keys.Length];
                Array.Copy(keys, this.keys, keys.Length);
            }
        }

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

        // Unity gives flat tangents here; this stand-in evaluates linearly between the two keys.
    }
}
