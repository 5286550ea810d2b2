// Stand-in for the Spine runtime for Unity (Spine.Unity): the scripts name its namespace only.
namespace Spine.Unity
{
	public partial class SkeletonAnimation : UnityEngine.MonoBehaviour
	{
	}
}
