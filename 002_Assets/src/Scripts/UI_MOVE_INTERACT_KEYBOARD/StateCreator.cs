/*
 * Builds the FSMPlayer first, since every state stores it in its constructor. It then maps each of
 * the four STATE values to a state bound to the same owner and player, and starts in
 * ORIGINAL_POSITION through Init, which calls that state's Enter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FSM.UI_MOVE_INTERACT_KEYBOARD {
	public class StateCreator {
		public static FSMPlayer<STATE> Create(UIMovementInteractKeyboard owner)  {
			FSMPlayer<STATE> fsmPlayer = new FSMPlayer<STATE>();

			Dictionary<STATE, FSMBase<STATE>> stateMap = new Dictionary<STATE, FSMBase<STATE>>();
			stateMap.Add(STATE.ORIGINAL_POSITION, OriginalPosition.Create(owner, fsmPlayer));
			stateMap.Add(STATE.MOVE_FROM_ORIGINAL_TO_KEYBOARD, MoveFromOriginalToKeyboard.Create(owner, fsmPlayer));
			stateMap.Add(STATE.KEYBARD_VISIBLE_POSITION, KeyboardVisiblePosition.Create(owner, fsmPlayer));
			stateMap.Add(STATE.MOVE_FROM_KEYBOARD_TO_ORIGINAL, MoveFromKeyboardToOriginal.Create(owner, fsmPlayer));

			fsmPlayer.Init( stateMap, STATE.ORIGINAL_POSITION );

			return fsmPlayer;
		}
	}
}
