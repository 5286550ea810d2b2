// Stand-in for Unity's AnimationCurve: the curve a tween may carry (kept, not evaluated).
namespace UnityEngine
{
    public partial class AnimationCurve
    {
    }
}
