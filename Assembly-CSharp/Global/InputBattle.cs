using UnityEngine;

/// <summary>
/// The input handler of the battle stages (each battle stage puts it under InputTouch when it makes its battle UI).
/// Touches in battle go to the battle forms and to GroupCenter, which select and move the heroes; the handler
/// itself has no touches of its own to handle, and InputTouch switches it on and off with the rest of the input.
/// </summary>
public class InputBattle : MonoBehaviour
{
}
