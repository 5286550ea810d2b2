using System.Collections.Generic;
using UnityEngine;

namespace FSM {
	public class FSMPlayer<T> where T : new() {
		private Dictionary<T, FSMBase<T>>	_stateMap;	// 우리가 알고있는 상태들을 모두 담냄 ex) Idle, Run ...

		private T							_currentState;		// 이벤트에 따라서 상태는 바뀐다 ex) Idle -> Run

		/// <summary>
		/// Read-only; the state changes only through ChangeState.
		/// </summary>
		public T							_CurrentState {
			get { return _currentState; }
			private set {  }
		}


		public FSMPlayer() { }


		public static FSMPlayer<T> Create() {
			FSMPlayer<T> fsmPlayer = new FSMPlayer<T>();

			if (fsmPlayer == null) {
				Debug.LogError("FSMPlayer, fsmPlayer Not Exist");
				return null;
			}

			return fsmPlayer;
		}




		public void Init(Dictionary<T, FSMBase<T>> stateMap, T startState) {
			_stateMap = stateMap;
			_currentState = startState;		// Enum 으로 입력되는 상태

			// startState must be a key in stateMap, or the indexer throws before any state is
			// entered.
			_stateMap[_currentState].Enter();	// 기본으로 설정한 상태로 진입
		}

		public void OnEvent(string eventName, params object[] args) {
			//상태가 존재하는지 체크.
			if (_stateMap.ContainsKey(_currentState) == false) {
				Debug.LogError("FSMPlayer, State Not Exist : " + _currentState.ToString());
				return;
			}

			_stateMap[_currentState].OnEvent(eventName, args);
		}


		public void Update() {
			//상태가 존재하는지 체크.
			if (_stateMap.ContainsKey(_currentState) == false) {
				Debug.LogError("FSMPlayer, State Not Exist : " + _currentState.ToString());
				return;
			}

			_stateMap[_currentState].Update();
		}


		public void LateUpdate() {
			//상태가 존재하는지 체크.
			if (_stateMap.ContainsKey(_currentState) == false) {
				Debug.LogError("FSMPlayer, State Not Exist : " + _currentState.ToString());
				return;
			}

			_stateMap[_currentState].LateUpdate();
		}

		//다음 상태로 변경 및 이전 상태에서 빠져나옴.
		public void ChangeState(T nextState) {
			//이전/다음 상태가 같으면 리턴.
			if (_currentState.ToString() == nextState.ToString()) return;

			//이전 상태에서 빠져나옴.
			_stateMap[_currentState].Exit();

			//다음 상태를 현재 상태로 변경.
			_currentState = nextState;

			//다음 상태로 진입.
			_stateMap[_currentState].Enter();
		}

		//현재 상태를 반환.
		public FSMBase<T> GetCurrentStatePlayer() {
			// Returns null rather than throwing when the current key has no state.
			if (_stateMap.ContainsKey(_currentState) == false) {
				Debug.LogError("FSMPlayer, State Not Exist : " + _currentState.ToString());
				return null;
			}

			return _stateMap[_currentState];
		}

	}
}
