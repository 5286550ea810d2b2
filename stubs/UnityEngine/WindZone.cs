// Stand-in for Unity's WindZone: the wind area of an effect (trees and cloth read its settings).
namespace UnityEngine
{
    public partial class WindZone : Component
    {
        public float radius = 20f;
        public float windMain = 1f;
        public float windTurbulence = 1f;
    }
}
