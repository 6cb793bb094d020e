// Stand-in for the Unity engine: Time (frame length, scaled time, time scale).
namespace UnityEngine
{
    public static class Time
    {
        static float _timeScale = 1f;

        // Engine.Step sets them: deltaTime = frame length * timeScale, time += deltaTime.
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }

        public static float timeScale
        {
            get => _timeScale;
            set => _timeScale = value < 0f ? 0f : value;
        }
    }
}
