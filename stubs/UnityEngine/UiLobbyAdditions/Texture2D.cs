// Stand-in for Unity's Texture2D: the blank texture that Resources.Load gives for art that is not here.
namespace UnityEngine
{
    public partial class Texture2D
    {
        private Texture2D() : this(2, 2) { }
    }
}
