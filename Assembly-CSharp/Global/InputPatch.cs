using UnityEngine;

/// <summary>
/// The input handler of the patch screen (StgPatchEvent puts it in InputTouch's slot): the patch screen has no
/// touches of its own to handle, so holding the slot keeps the last stage's handler from taking them.
/// </summary>
public class InputPatch : MonoBehaviour
{
}
