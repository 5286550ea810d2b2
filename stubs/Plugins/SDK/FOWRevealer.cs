// Stand-in for Tasharen's fog-of-war FOWRevealer: keeps whether the object reveals the fog (no fog is drawn).
using UnityEngine;

public partial class FOWRevealer : MonoBehaviour
{
	public bool isActive = true;
}
