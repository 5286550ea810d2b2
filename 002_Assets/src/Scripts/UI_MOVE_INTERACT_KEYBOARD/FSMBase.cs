using UnityEngine;

namespace FSM {
	/// <summary>
	/// One state. The player calls Enter once on entry, Update each frame while it is current, and
	/// Exit once on leaving.
	/// </summary>
	public abstract class FSMBase<T> where T : new() {
		//자신을 관리하는 상태 프락시.
		protected  FSMPlayer<T> _fsmPlayer;

		//상태 진입.
		public abstract void Enter();

		//FSM업데이트
		public abstract void Update();

		//상태 탈출.
		public abstract void Exit();

		//생성자, 소멸자.
		public FSMBase(FSMPlayer<T> player) {
			_fsmPlayer = player;
		}

		~FSMBase() {

		}

		public virtual void LateUpdate() { }

		public virtual void OnEvent(string eventName, params object[] args) { }
	}
}
