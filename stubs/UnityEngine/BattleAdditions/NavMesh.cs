// Stand-in for Unity's NavMesh queries: there is no baked mesh, so every sampled point lies on it where it is.
namespace UnityEngine
{
    public partial struct NavMeshHit
    {
        public Vector3 position;
        public float distance;
        public bool hit;
    }

    public static partial class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            hit.hit = true;
            return true;
        }
    }
}
