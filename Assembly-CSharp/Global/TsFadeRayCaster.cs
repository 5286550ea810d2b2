using UnityEngine;

/// <summary>Sits on the battle camera: the battle stages add it when a battle starts and the boss intro switches it
/// off while the camera looks at the boss. The scenery that it fades between camera and heroes is art, which is
/// not rebuilt here, so it only keeps its on/off state.</summary>
public class TsFadeRayCaster : MonoBehaviour
{
}
