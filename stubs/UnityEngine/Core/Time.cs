// A plain stand-in for Unity's Time and Random (not Unity's code): game time advanced only by the host's player
// loop (no wall clock), and a random generator seeded from the GAME_SEED environment variable (default 1).
using System;

namespace UnityEngine
{
    /// <summary>The clock of the player loop.</summary>
    public static class Time
    {
        internal static double timeD, fixedTimeD;
        internal static bool inFixedStep;
        private static float _mDeltaTime;

        public static float timeScale = 1f;

        public static float fixedDeltaTime = 0.02f;

        internal static int frameCount;

        /// <summary>Scaled seconds of the last frame (the fixed step inside FixedUpdate).</summary>
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : _mDeltaTime; } }

        public static float time { get { return inFixedStep ? (float)fixedTimeD : (float)timeD; } }

        internal static void BeginFrame(float unscaledDt)
        {
            frameCount++;
            _mDeltaTime = unscaledDt * timeScale;
            timeD += _mDeltaTime;
        }
    }

    /// <summary>Random numbers, the same on every run with the same GAME_SEED.</summary>
    public static class Random
    {
        private static System.Random _mRandom;

        private static System.Random Rng
        {
            get
            {
                if (_mRandom == null)
                {
                    int seed;
                    if (!int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out seed)) seed = 1;
                    _mRandom = new System.Random(seed);
                }
                return _mRandom;
            }
        }

        /// <summary>An int in [min, max) (min when max &lt;= min).</summary>
        public static int Range(int min, int max) { return max <= min ? min : Rng.Next(min, max); }

        /// <summary>A float in [min, max].</summary>
        public static float Range(float min, float max) { return min + (float)Rng.NextDouble() * (max - min); }
    }
}
