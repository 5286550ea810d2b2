// Stand-in for Unity's RaycastHit: the result of a ray test (nothing is hit here).
namespace UnityEngine
{
    public partial struct RaycastHit
    {
    }
}
