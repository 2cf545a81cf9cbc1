// Stand-in for UnityEngine's AnimationCurve and Keyframe (keys with flat tangents).
namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        // Before the first key and after the last the curve holds; between keys it eases with flat tangents.
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time < keys[i].time)
                {
                    Keyframe a = keys[i - 1];
                    float t = (time - a.time) / (keys[i].time - a.time);
                    return a.value + (keys[i].value - a.value) * t * t * (3f - 2f * t);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
