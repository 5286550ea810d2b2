// Stand-in for NGUI's UIWidgetContainer: the base of buttons, toggles, grids and bars.
using UnityEngine;

public partial class UIWidgetContainer : MonoBehaviour
{
}
