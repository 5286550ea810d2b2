using UnityEngine;

/// <summary>The blur image effect on the battle and lobby cameras: the battle forms switch it off
/// (enabled = false) when a battle screen takes the camera.</summary>
public class TeldeTec_Blur : MonoBehaviour
{
}
