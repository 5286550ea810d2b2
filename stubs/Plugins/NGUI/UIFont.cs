// Stand-in for NGUI's UIFont: the bitmap font a UILabel points at (art is not rebuilt).
using UnityEngine;

public partial class UIFont : MonoBehaviour
{
}
