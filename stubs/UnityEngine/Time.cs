// Stands in for the engine: UnityEngine.Time, a clock that advances EngineLoop.FixedStep each frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static int frames;

        public static float deltaTime { get { return EngineLoop.FixedStep; } }
        public static float time { get { return (float)(frames * (double)EngineLoop.FixedStep); } }
        public static float realtimeSinceStartup { get { return time; } }
    }
}
