/*
 * Resting state at the original place; it waits for any input to gain focus.
 */
using UnityEngine;

namespace FSM.UI_MOVE_INTERACT_KEYBOARD {
	public class OriginalPosition : FSMBase<STATE> {
		private UIMovementInteractKeyboard _owner;

		private OriginalPosition(UIMovementInteractKeyboard owner, FSMPlayer<STATE> fsmPlayer) : base(fsmPlayer) {
			_owner = owner;
		}

		public static OriginalPosition Create(UIMovementInteractKeyboard owner, FSMPlayer<STATE> fsmPlayer) {
			OriginalPosition rt = new OriginalPosition(owner, fsmPlayer);

			if (rt == null) {
				Debug.LogError("originalPosition Is null");
				return null;
			}

			return rt;

		}

		public override void Enter() {
			Debug.Log("OriginalPosition");
		}

		public override void Update() {
			if(_owner.EditTextIsFocused() == false){
				return;
			}

			// Saves the position before moving so the return tween has a target; this is the only
			// place it is saved, so a raise restarted from the return move reuses the earlier
			// value.
			_owner._originalPosition = _owner.gameObject.transform.position;
			_fsmPlayer.ChangeState(STATE.MOVE_FROM_ORIGINAL_TO_KEYBOARD);
		}

		public override void Exit() { }
		
	}
}
