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

        public int length
        {
            get { return keys == null ? 0 : keys.Length; }
        }

        // Like Unity: returns -1 when a key already exists at that time.
        public int AddKey(float time, float value)
        {
            int count = length;
            int index = 0;
            while (index < count && keys[index].time < time)
                index++;
            if (index < count && keys[index].time == time)
                return -1;
            Keyframe[] result = new Keyframe[count + 1];
            if (index > 0)
                Array.Copy(keys, 0, result, 0, index);
            result[index] = new Keyframe(time, value);
            if (count > index)
                Array.Copy(keys, index, result, index + 1, count - index);
            keys = result;
            return index;
        }

        public float Evaluate(float time)
        {
            int count = length;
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

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        // Unity gives flat tangents here; this stand-in evaluates linearly between the two keys.
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return Linear(timeStart, valueStart, timeEnd, valueEnd);
        }
    }
}
