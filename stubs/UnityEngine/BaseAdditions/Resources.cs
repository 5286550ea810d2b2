// Stand-in for Unity's Object/Resources/Time (only what the base part needs until the engine stand-in lands).
namespace UnityEngine
{
    public partial class Object { }
    public partial class Resources { public static Object Load(string path) { return null; } }
    public partial class Time { public static float realtimeSinceStartup; public static float timeScale = 1f; }
}
