// Stand-in for Kakera's Unimgpicker (image picker plugin): the scripts name its namespace only.
namespace Kakera
{
	public partial class Unimgpicker : UnityEngine.MonoBehaviour
	{
	}
}
