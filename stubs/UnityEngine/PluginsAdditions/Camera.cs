// Stand-in for Unity's Camera: the field of view that tweens change.
namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
    }
}
