/*
 * Raises a UI object while one of its text inputs has focus and lowers it when focus leaves,
 * through a four-state FSMPlayer built in Awake and stepped in Update. The states poll
 * EditTextIsFocused, which checks this object's own input and those on the linked objects. They
 * share this component's public fields for the tween, the saved position, the raised y and the
 * duration.
 */
using FSM;
using FSM.UI_MOVE_INTERACT_KEYBOARD;
using System.Collections.Generic;
using UnityEngine;

public class UIMovementInteractKeyboard : MonoBehaviour
{
	// == Editor On Controls ==
	[SerializeField] private List<GameObject> _relationObjList;

	/// <summary>
	/// Length in seconds of each tween, in either direction.
	/// </summary>
	[SerializeField]
	public float _movdDurationTime = 0.2f;


	// == Editor off Controlst==

	// FSM 
	private FSMPlayer<STATE> _fsmPlayer;

	[HideInInspector] public TweenPosition _tweenPosition;

	// Unity Edit
	private UIInput _ownUIInput;

	// Custom Edit
	private CustomUIInput _ownCustomUIInput;

	// Unity Edit List
	private List<UIInput> _relationUIInputList;
	private List<CustomUIInput> _relationCustomUIInputList;




	/// <summary>
	/// World y that the raise tween moves to, used as an absolute value rather than an offset from
	/// the saved position.
	/// </summary>
	[SerializeField]
	public float _addYPos_AsFrom_Center = 0.2f;

	/// <summary>
	/// Replaced by the current position when focus first arrives at rest, before either tween reads
	/// it.
	/// </summary>
	[HideInInspector] public Vector3 _originalPosition = Vector3.one;



	/// <summary>
	/// Inputs are gathered before the FSM is built; Init inside StateCreator.Create immediately
	/// enters the resting state.
	/// </summary>
	private void Awake() {
		InitOwnInput();
		InitLinkedObjInputList();
		_fsmPlayer = StateCreator.Create(this);
	}

	
	private void Update() { 
		if(_fsmPlayer == null){
			return;
		}

		_fsmPlayer.Update();
	}
	


	public bool EditTextIsFocused() {
		return (IsOwnInputFocused() || IsLinkedInputFocused());
	}

	/// <summary>
	/// When a UIInput is present, its selection alone decides; a CustomUIInput on the same object
	/// is checked only if UIInput is absent.
	/// </summary>
	private bool IsOwnInputFocused() {
		if (_ownUIInput != null) {
			return _ownUIInput.isSelected;
		}

		if(_ownCustomUIInput != null) {
			return _ownCustomUIInput.isSelected;
		}

		return false;
	}


	/// <summary>
	/// 연결된 오브젝트에 EditText 컴포넌트가 포커싱되었는지 확인.
	/// 
	/// 유니티 incurrent 의 포커싱 상태가 달라서 함수 체크항목을 별도 분리함.
	/// </summary>
	private bool IsLinkedInputFocused() {
		// 내 게임오브젝으트에 스크립트 추가를 잊었다면 그냥 종료.
		if(_relationUIInputList == null || _relationCustomUIInputList == null) {
			// Both lists are built together and stay null when the serialized list is null, so
			// this gives false.
			return false;
		}

		return (IsLinkedUnityInputFocused() || IsLinkedCustomInputFocused());
	}


	/// <summary>
	/// 유니티 inCurrent
	/// Custom
	/// 다른 Custom
	/// </summary>
	/// <returns></returns>
	private bool IsLinkedUnityInputFocused() {
		// 연결시킨 목록을 걸러낸다.
		for (int i = 0; i < _relationUIInputList.Count; i++) {
			UIInput input = _relationUIInputList[i];
			if (input == null) {
				continue;
			}

			if (input.isSelected == false) {
				continue;
			}

			return true;
		}

		return false;
	}


	private bool IsLinkedCustomInputFocused() {
		// 연결시킨 목록을 걸러낸다.
		for (int i = 0; i < _relationCustomUIInputList.Count; i++) {
			CustomUIInput input = _relationCustomUIInputList[i];
			if (input == null) {
				continue;
			}

			if (input.isSelected == false) {
				continue;
			}

			return true;
		}

		return false;
	}


	private void InitOwnInput() {
		_ownUIInput = GetComponent<UIInput>();
		_ownCustomUIInput = GetComponent<CustomUIInput>();
	}


	private void InitLinkedObjInputList() {
		if (_relationObjList == null) {
			return;
		}

		InitLinkedObjUnityInput();
		InitLinkedObjCustomInput();
	}



	private void InitLinkedObjUnityInput() {
		_relationUIInputList = new List<UIInput>();
		for (int i = 0; i < _relationObjList.Count; i++) {
			GameObject targetObj = _relationObjList[i];

			UIInput input = targetObj.GetComponent<UIInput>();
			if (input == null) {
				continue;
			}

			_relationUIInputList.Add(input);
		}
	}


	private void InitLinkedObjCustomInput() {
		_relationCustomUIInputList = new List<CustomUIInput>();
		for (int i = 0; i < _relationObjList.Count; i++) {
			GameObject targetObj = _relationObjList[i];

			CustomUIInput input = targetObj.GetComponent<CustomUIInput>();
			if ( input == null ) {
				continue;
			}

			_relationCustomUIInputList.Add(input);
		}
	}
}
