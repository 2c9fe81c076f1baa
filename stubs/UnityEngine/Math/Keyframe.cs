// Stand-in for UnityEngine's Keyframe (part of the plain Unity engine stand-in, see README).
namespace UnityEngine
{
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
}
