/*
 * Resting state while an input keeps focus after the raise tween has finished. Enter only logs,
 * and once EditTextIsFocused turns false, Update switches to the move back to the saved position.
 */
using UnityEngine;

namespace FSM.UI_MOVE_INTERACT_KEYBOARD {
	public class KeyboardVisiblePosition : FSMBase<STATE> {
		private UIMovementInteractKeyboard _owner;

		private KeyboardVisiblePosition(UIMovementInteractKeyboard owner, FSMPlayer<STATE> fsmPlayer)
			: base(fsmPlayer) {
			_owner = owner;
		}

		public static KeyboardVisiblePosition Create(UIMovementInteractKeyboard owner, FSMPlayer<STATE> fsmPlayer)
		{
			KeyboardVisiblePosition rt = new KeyboardVisiblePosition(owner, fsmPlayer);

			if (rt == null)
			{
				Debug.LogError("keyboardVisiblePosition Is null");
				return null;
			}

			return rt;

		}

		public override void Enter() {
			Debug.Log("!!! KeyboardVisiblePosition !!!");
		}

		public override void Update() {
			// This is checked every frame, so a loss of focus is caught within one frame.
			if (_owner.EditTextIsFocused() == true) {
				return;
			}

			_fsmPlayer.ChangeState(STATE.MOVE_FROM_KEYBOARD_TO_ORIGINAL);
		}

		public override void Exit() {
			
		}

	}
}
