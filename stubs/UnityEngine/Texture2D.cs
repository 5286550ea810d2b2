// Stand-in for Unity's Texture2D: a texture asset that isn't there loads as a blank one.
namespace UnityEngine
{
    public partial class Texture2D
    {
        internal Texture2D() : this(1, 1) { }
    }
}
