// Stand-in for the Unity engine's API, which is not rebuilt here: it holds only the members that
// the rider scripts and the example call.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static float Distance(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z).magnitude;
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public static class Mathf
    {
        // Half rounds to even, as the engine's does.
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Time
    {
        // Written by the frame loop that drives the scripts.
        public static float deltaTime;
    }

    public enum AvatarIKGoal
    {
        LeftHand,
        RightHand
    }
}
