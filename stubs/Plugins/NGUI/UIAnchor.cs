// Stand-in for NGUI's UIAnchor: pins an object to a screen side; the scripts only turn it on and off.
using UnityEngine;

public partial class UIAnchor : MonoBehaviour
{
}
