// Stand-in for the Unity engine: Input. The host and tests set buttons and axes (stand-in-only setters);
// Engine.Step calls BeginFrame first, so GetButtonDown/GetButtonUp last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> frameHeld = new HashSet<string>();
        static HashSet<string> lastFrameHeld = new HashSet<string>();
        static Dictionary<string, float> frameAxes = new Dictionary<string, float>();

        // stand-in only: "Horizontal", "Vertical", "A", "B", "C", "D"
        public static void SetButton(string name, bool isHeld)
        {
            if (isHeld) held.Add(name);
            else held.Remove(name);
        }

        // stand-in only
        public static void SetAxis(string name, float value) => axes[name] = value;

        public static bool GetButton(string buttonName) => frameHeld.Contains(buttonName);

        public static bool GetButtonDown(string buttonName) =>
            frameHeld.Contains(buttonName) && !lastFrameHeld.Contains(buttonName);

        public static bool GetButtonUp(string buttonName) =>
            !frameHeld.Contains(buttonName) && lastFrameHeld.Contains(buttonName);

        public static float GetAxis(string axisName) => frameAxes.TryGetValue(axisName, out float v) ? v : 0f;

        // called by Engine.Step at the start of each frame
        internal static void BeginFrame()
        {
            lastFrameHeld = frameHeld;
            frameHeld = new HashSet<string>(held);
            frameAxes = new Dictionary<string, float>(axes);
        }

        // called by Engine.Reset
        internal static void Reset()
        {
            held.Clear();
            axes.Clear();
            frameHeld = new HashSet<string>();
            lastFrameHeld = new HashSet<string>();
            frameAxes = new Dictionary<string, float>();
        }
    }
}
