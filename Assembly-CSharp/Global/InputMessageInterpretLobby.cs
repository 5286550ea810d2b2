using UnityEngine;

/// <summary>Put on the picking collider of another player's lobby character (layer PICKING_PLAYER_ONLY):
/// keeps the actor that a touch on that collider picks.</summary>
public class InputMessageInterpretLobby : MonoBehaviour
{
	private Actor _actor = null;

	public Actor PickedActor
	{
		get { return _actor; }
	}

	public void SetActor(Actor actor)
	{
		_actor = actor;
	}
}
