/*
 * Marks a target point for a tutorial move and waits until an ally actor reaches it. When
 * TargetPosition is not zero, Init spawns a marker prefab and, in the lobby, draws a guide line
 * from the user's actor. It then finds the joystick in the lobby or battle main UI and moves the
 * joystick's parent to the EventUI layer, keeping the old layer. Each Execute call points the
 * tutorial hand at the joystick and checks the distance, and IsNext restores the layer once the
 * target is reached. A missing joystick sets _bError, and IsNext then finishes at once.
 */
using System.Collections.Generic;
using UnityEngine;

using MelreLix;

public class Action_MoveTargetPoint : EventTriggerSystem.Action {

	private bool _bError = false;

	public Vector3 TargetPosition;
	/// <summary>
	/// Compared with squared distances; for example, 2.0 means finished when the squared distance
	/// is 4 or less.
	/// </summary>
	public float CheckDistance = 1.0f;
	public bool IsLobby = true;

	private Transform _tDestination;

	private GameObject _objJoystick;
	private GameObject _objJoystick_Parent;

	private bool _bCheckDistance = false;

	private int _findUILayer;
	private int _EventUILayer;

	public Action_MoveTargetPoint()
	{ }

	public override void Init()
	{
		// A zero TargetPosition skips all setup; _objJoystick then stays null, so Execute never
		// checks the distance.
		if (TargetPosition != Vector3.zero)
		{
			_tDestination = ResourcesUtility.AddChildPrefab("Mobile/Prefabs/Picking/fx_target_onepoint/fx_target_onepoint", null, false).transform;
			if (_tDestination != null)
			{
				Vector3 targetPosition = TargetPosition;
				// The marker is lifted 0.2 above the target and flattened to 0.3 on x and z.
				targetPosition.y += 0.2f;
				_tDestination.localPosition = targetPosition;
				Vector3 targetScale = Vector3.one;
				targetScale.x = 0.3f;
				targetScale.z = 0.3f;
				_tDestination.localScale = targetScale;
			}

			if (IsLobby)
			{
				List<Actor> myActorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
				for(int idx=myActorList.Count, i=0; i<idx; i++)
				{
					Debug.LogError(string.Format("{0} - {1}", myActorList[i].PlayData.UserName, User.Instance.Name));
					// The user's actor is matched by user name, not by unique id.
					if (myActorList[i].PlayData.UserName.CompareTo(User.Instance.Name) == 0)
					{
						myActorList[i].ActorController.LineTo(TargetPosition, 3.1f);
					}
				}

				UILobbyMain lobbyWindow = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
				if (lobbyWindow != null && lobbyWindow.JoyStick != null)
				{
					_objJoystick = lobbyWindow.JoyStick.GetJoyStickObject();
				}
			}
			else
			{
				UIBattle_Main battlefieldWindow = UIFormManager.Instance.FindUIForm<UIBattle_Main>("Battle_Main");
				if (battlefieldWindow != null && battlefieldWindow.JoyStick != null)
				{
					_objJoystick = battlefieldWindow.JoyStick.GetJoyStickObject();
				}
			}

			if (_objJoystick == null)
			{
				_bError = true;
				return;
			}

			// The whole parent hierarchy is moved to EventUI, and its old layer is saved so IsNext
			// can put it back.
			_objJoystick_Parent = _objJoystick.transform.parent.gameObject;

			_EventUILayer = LayerMask.NameToLayer("EventUI");

			_findUILayer =_objJoystick_Parent.layer;

			ResourcesUtility.SetLayerRecursively(_objJoystick_Parent, _EventUILayer);
		}
	}

	public override bool Execute()
	{
		if (_bError)
			return false;

		if (_objJoystick != null)
		{
			TutorialManager.Instance.SetPointPositionWithAnimatioin(_objJoystick.transform.position, 0);
			_bCheckDistance = _CheckDistance();
		}
		// Returns true until an actor arrives, and false afterward.
		return !_bCheckDistance;
	}

	public override bool IsNext()
	{
		if (_bError)
			return true;

		if (_bCheckDistance) {
			ResourcesUtility.SetLayerRecursively(_objJoystick_Parent, _findUILayer);
		}

		return _bCheckDistance;
	}

	public override string GetComment() { return StringBuilder.StringFormat("캐릭터 이동 목표 Point 표시 - {0},  {1},  {2}", TargetPosition.x, TargetPosition.y, TargetPosition.z); }

	private bool _CheckDistance()
	{
		List<Actor> myActorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
		for (int idx = myActorList.Count, i = 0; i < idx; i++)
		{
			// Any ally actor within range ends the step, not only the user's own actor.
			float distanceSqr = (TargetPosition - myActorList[i].Position).sqrMagnitude;

			if (distanceSqr <= CheckDistance * CheckDistance) {

				// On arrival the marker and touch point are removed, and in the lobby the guide
				// lines of all ally actors are hidden.
				GameObject.Destroy(_tDestination.gameObject);
				TutorialManager.Instance.CloseTouchPoint();

				if (IsLobby)
				{
					for (int number = 0; number < idx; number++)
					{
						myActorList[number].ActorController.LineHide();
					}
				}
				
				return true;

			}
			else
			{
				// While out of range, the user's guide line is redrawn on each check.
				if (IsLobby && myActorList[i].PlayData.UserName.CompareTo(User.Instance.Name) == 0)
				{
					myActorList[i].ActorController.LineTo(TargetPosition, 3.1f);
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Places an effect at the target under its parent, applies its rotation, forward direction and
	/// scale, then tints it.
	/// </summary>
	private void GridCallback(SFXEffect sfxEffect)
	{
		if (sfxEffect.baseData.ParentGameObject == null) {
			sfxEffect.baseData.ParentGameObject = EffectManager.Instance.EffectGroup;
		}

		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.position = TargetPosition;

		if (sfxEffect.baseData.Rotation != Vector3.zero) {
			sfxEffect.transform.rotation = Quaternion.Euler(sfxEffect.baseData.Rotation);
		}

		if (sfxEffect.baseData.Forward != Vector3.zero) {
			sfxEffect.transform.forward = sfxEffect.baseData.Forward;
		}

		if (sfxEffect.baseData.EffectInfo.fScale != 1f) {
			sfxEffect.SetScale(sfxEffect.baseData.EffectInfo.fScale);
		}

		ShaderUtility.SetShaderPropertyColor(sfxEffect.gameObject, "_TintColor", new Color(255, 255, 0));

		Transform scaleDummy = ScreenUtility.GetChild(sfxEffect.transform, "fx_scale_dummy");
		// The fx_scale_dummy child is scaled by CheckDistance on all axes so the ring matches the
		// finish radius; for example, 1.5 gives a scale of 1.5.
		scaleDummy.localScale = Vector3.one * CheckDistance;
	}

}
