// Stand-in for the Unity engine, written from the game's calls: input, time, screen, application.
// Motor sets their state; the game only reads it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> apretadas = new HashSet<KeyCode>(), bajadas = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => apretadas.Contains(key);
        public static bool GetKeyDown(KeyCode key) => bajadas.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta { get; internal set; }

        public static float GetAxisRaw(string axisName)
        {
            float Eje(KeyCode mas, KeyCode mas2, KeyCode menos, KeyCode menos2)
                => (GetKey(mas) || GetKey(mas2) ? 1f : 0f) - (GetKey(menos) || GetKey(menos2) ? 1f : 0f);
            if (axisName == "Horizontal") return Eje(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical") return Eje(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
            throw new System.ArgumentException("Input Axis " + axisName + " is not setup.");
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size stays 1280 by 720 unless set from inside the assembly, whereas Unity reports
        /// the real window; setting fullScreen below only stores the flag, where Unity switches the
        /// window mode.
        /// </summary>
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static bool fullScreen { get; set; }
    }

    public static class Application
    {
        internal static bool cerrado;
        public static bool isPlaying => true;
        /// <summary>
        /// Quit only raises a flag here; Unity closes the player.
        /// </summary>
        public static void Quit() => cerrado = true;
    }
}
