// Stand-in for UnityEngine's Input, Touch and TouchPhase (engine not available here): the host sets touches and mouse.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
        public int tapCount;
    }

    public static class Input
    {
        static Touch[] currentTouches = new Touch[0];

        public static int touchCount { get { return currentTouches.Length; } }

        public static Touch GetTouch(int index) { return currentTouches[index]; }

        public static Vector3 mousePosition { get; private set; }

        /// <summary>This host has no axes: 0.</summary>
        public static float GetAxis(string axisName) { return 0f; }

        public static Vector3 acceleration { get; }

        /// <summary>Host: the pointer's screen position.</summary>
        public static void SetMouse(Vector3 position) { mousePosition = position; }

        /// <summary>Host: the touches of the coming frames (none: no finger down).</summary>
        public static void SetTouches(params Touch[] touches) { currentTouches = touches ?? new Touch[0]; }
    }
}
