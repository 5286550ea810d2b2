// Stand-in for the Highlighting System package's HighlightingMobile: the camera component that would draw highlights, keeping its quality settings (nothing is drawn).
using UnityEngine;

namespace HighlightingSystem
{
	public partial class HighlightingMobile : MonoBehaviour
	{
		public int _downsampleFactor = 4;
		public int iterations = 2;
	}
}
