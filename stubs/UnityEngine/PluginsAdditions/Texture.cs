// Stand-in for Unity's Texture: the texture a UITexture shows (art and sound are not rebuilt).
namespace UnityEngine
{
    public partial class Texture : Object
    {
    }
}
