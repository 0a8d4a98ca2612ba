// Stand-ins for Unity's Screen, QualitySettings, SystemInfo, RenderSettings and Shader:
// values that the host may set and the game reads or writes; nothing is rendered.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Unlike Unity's read-only Screen.width and height, which report the real window, these
        /// are settable and start at 1280 by 720.
        /// </summary>
        public static int width { get; set; }
        public static int height { get; set; }

        static Screen()
        {
            Reset();
        }

        internal static void Reset()
        {
            width = 1280;
            height = 720;
        }
    }

    public static class QualitySettings
    {
        private static int _level;

        public static string[] names { get; set; }

        static QualitySettings()
        {
            Reset();
        }

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int index)
        {
            _level = Mathf.Clamp(index, 0, names.Length - 1);
        }

        internal static void Reset()
        {
            names = new string[] { "Fastest", "Fast", "Simple", "Good" };
            _level = names.Length - 1;
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Settable here, while it is read-only in Unity.
        /// </summary>
        public static string graphicsDeviceName { get; set; }
        public static string deviceModel { get; set; }

        static SystemInfo()
        {
            Reset();
        }

        internal static void Reset()
        {
            graphicsDeviceName = "Stand-in GPU";
            deviceModel = "Stand-in device";
        }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }

    public class Shader : Object
    {
        public static int globalMaximumLOD { get; set; }
    }
}
