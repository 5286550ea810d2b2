using UnityEngine;

// Sits on the picking collider of another player's character in the lobby and knows whose character it is.
public class InputMessageInterpretLobby : MonoBehaviour
{
    private Actor _actor = null;

    public void SetActor(Actor actor)
    {
        _actor = actor;
    }
}
