// Stand-in for Unity's Time: the game clock that EngineLoop advances one fixed step a frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get { return time; } }
        public static int frameCount { get; internal set; }
    }
}
