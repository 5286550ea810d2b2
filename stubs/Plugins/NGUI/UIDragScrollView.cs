// Stand-in for NGUI's UIDragScrollView: points a draggable item at the scroll view it drags.
using UnityEngine;

public partial class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
