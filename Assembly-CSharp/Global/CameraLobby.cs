using UnityEngine;

/// <summary>Lobby camera: sits on the main camera and keeps the player's own lobby character in view.</summary>
public class CameraLobby : MonoBehaviour
{
	public static CameraLobby Instance { get; private set; }

	private Transform _target;
	private Vector3 _offset;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	// Follow the player's own lobby character, keeping the camera's present distance to it.
	public void SetMyCharacter()
	{
		Actor actor = ActorManager.Instance.GetActor(User.Instance.LobbyCharacterUnique);
		if (actor == null)
			return;
		_target = actor.transform;
		_offset = transform.position - _target.position;
	}

	void LateUpdate()
	{
		if (_target == null)
			return;
		transform.position = _target.position + _offset;
	}
}
