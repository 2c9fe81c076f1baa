// Stand-in for UnityEngine's Mathf (part of the plain Unity engine stand-in, see README).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public static float Abs(float f) => Math.Abs(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value) => Clamp(value, 0f, 1f);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0f;

        // Critically damped spring towards the target, never passing it.
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            smoothTime = Math.Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime;
            float k = omega * deltaTime;
            float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
            float maxOffset = maxSpeed * smoothTime;
            float offset = Clamp(current - target, -maxOffset, maxOffset);
            float goal = current - offset;
            float impulse = (currentVelocity + omega * offset) * deltaTime;
            currentVelocity = (currentVelocity - omega * impulse) * decay;
            float result = goal + (offset + impulse) * decay;
            if ((target - current) * (result - target) > 0f)
            {
                result = target;
                currentVelocity = 0f;
            }
            return result;
        }

        // Gradient noise on the integer lattice, in 0..1 (0.5 on lattice points).
        public static float PerlinNoise(float x, float y)
        {
            // Unity's result can fall slightly outside 0..1 and comes from its own gradients, so
            // the same point gives a different value there. This stub clamps its result.
            int ix = (int)Math.Floor(x);
            int iy = (int)Math.Floor(y);
            float fx = x - ix;
            float fy = y - iy;
            float u = Fade(fx);
            float v = Fade(fy);
            float n00 = Gradient(ix, iy, fx, fy);
            float n10 = Gradient(ix + 1, iy, fx - 1f, fy);
            float n01 = Gradient(ix, iy + 1, fx, fy - 1f);
            float n11 = Gradient(ix + 1, iy + 1, fx - 1f, fy - 1f);
            float bottom = n00 + (n10 - n00) * u;
            float top = n01 + (n11 - n01) * u;
            return Clamp01(0.5f + 0.5f * (bottom + (top - bottom) * v));
        }

        private static float Fade(float t) => t * t * t * (t * (t * 6f - 15f) + 10f);

        private static float Gradient(int ix, int iy, float dx, float dy)
        {
            uint h = unchecked((uint)ix * 0x8da6b343u ^ (uint)iy * 0xd8163841u);
            h ^= h >> 13;
            h = unchecked(h * 0x5bd1e995u);
            h ^= h >> 15;
            switch (h & 7u)
            {
                case 0u: return dx + dy;
                case 1u: return -dx + dy;
                case 2u: return dx - dy;
                case 3u: return -dx - dy;
                case 4u: return dx;
                case 5u: return -dx;
                case 6u: return dy;
                default: return -dy;
            }
        }
    }
}
