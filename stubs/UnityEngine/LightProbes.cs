// Stand-in for Unity's LightProbes and LightmapSettings: the light probe set a map holds and the one the scene uses.
namespace UnityEngine
{
    public sealed partial class LightProbes : Object
    {
    }

    public sealed partial class LightmapSettings : Object
    {
        public static LightProbes lightProbes { get; set; }
    }
}
