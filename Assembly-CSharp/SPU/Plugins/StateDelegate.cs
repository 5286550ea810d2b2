using System;

namespace SPU.Plugins
{
	/// <summary>
	/// One state of a state processing unit: its id and the methods called on entering it (with the values
	/// given to ChageState), on each update and on leaving it. Any of the three may be null.
	/// </summary>
	public class StateDelegate
	{
		public delegate void EnterFunc(params ValueType[] lists);
		public delegate bool UpdateFunc();
		public delegate void ExitFunc();

		public int StateID { get; private set; }
		public EnterFunc Enter { get; private set; }
		public UpdateFunc Update { get; private set; }
		public ExitFunc Exit { get; private set; }

		public StateDelegate(int stateID, EnterFunc enter, UpdateFunc update = null, ExitFunc exit = null)
		{
			StateID = stateID;
			Enter = enter;
			Update = update;
			Exit = exit;
		}
	}
}
