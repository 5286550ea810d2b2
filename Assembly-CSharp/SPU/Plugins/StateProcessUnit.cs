using System;

namespace SPU.Plugins
{
	/// <summary>
	/// Runs one StateDelegate at a time (the unit state machine of MonoSPU and its kin).
	/// A state may change the state again from its Enter; the last one entered stays current.
	/// </summary>
	public class StateProcessUnit
	{
		private StateDelegate _current;

		public StateProcessUnit(StateDelegate initState)
		{
			_current = initState;
		}

		public void ChageState(StateDelegate state, params ValueType[] lists)
		{
			StateDelegate prev = _current;
			if (prev != null && prev.Exit != null)
			{
				prev.Exit();
			}
			_current = state;
			if (state != null && state.Enter != null)
			{
				state.Enter(lists);
			}
		}

		public bool Update()
		{
			if (_current == null || _current.Update == null)
			{
				return false;
			}
			return _current.Update();
		}
	}
}
