// Stand-in for Unity's RenderSettings: the scene's fog settings, kept as plain values.
namespace UnityEngine
{
    public sealed partial class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
    }
}
