using UnityEngine;

// The input handler of the lobby stage: the lobby creates it under InputTouch when it is entered,
// and InputTouch replaces it with the next stage's handler.
public class InputLobby : MonoBehaviour
{
}
