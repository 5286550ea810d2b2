// Stand-in for Dark Tonic's Master Audio: the scripts name its namespace only.
namespace DarkTonic.MasterAudio
{
	public partial class MasterAudio : UnityEngine.MonoBehaviour
	{
	}
}
