// Stand-in for NGUI's UIRoot: the top object of a UI hierarchy.
using UnityEngine;

public partial class UIRoot : MonoBehaviour
{
}
