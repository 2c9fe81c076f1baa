// Stand-in for UnityEngine's AnimationCurve (part of the plain Unity engine stand-in, see README).
using System;

namespace UnityEngine
{
    public class AnimationCurve
    {
        private Keyframe[] sortedKeys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get => (Keyframe[])sortedKeys.Clone();
            set
            {
                sortedKeys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(sortedKeys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        // Linear between neighbouring keys, held flat before the first key and after the last.
        public float Evaluate(float time)
        {
            // Unity shapes each segment as a cubic from the keys' tangents, which this Keyframe
            // lacks, so segments that curve in Unity come out straight here.
            Keyframe[] k = sortedKeys;
            if (k.Length == 0)
            {
                return 0f;
            }
            if (time <= k[0].time)
            {
                return k[0].value;
            }
            if (time >= k[k.Length - 1].time)
            {
                return k[k.Length - 1].value;
            }
            int i = 1;
            while (k[i].time < time)
            {
                i++;
            }
            float t = (time - k[i - 1].time) / (k[i].time - k[i - 1].time);
            return k[i - 1].value + (k[i].value - k[i - 1].value) * t;
        }
    }
}
