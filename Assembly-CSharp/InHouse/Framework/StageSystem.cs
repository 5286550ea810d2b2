using System;
using System.Collections;
using System.Collections.Generic;
using InHouse.Framework.CoTask;

namespace InHouse.Framework
{
	// The stage machinery: a stack of stages of which the top one is current.
	// MoveStage/PushStage/PopStage/ReloadStage only ask for a change; the change is made at the
	// start of the next Update, so the task that asked runs to its end first.
	// The first scene's start object creates it and calls Update each frame.
	public class StageSystem
	{
		public delegate void ChangeStageCallback(int id);

		// Called with the ID of the stage that has become current.
		public static event ChangeStageCallback ChangeStageEvent;

		enum eRequest { None, Move, Push, Pop, Reload }

		class StackEntry
		{
			public StageBase stage;
			public bool bExited;		// left with OnExit when a stage was pushed over it
		}

		static StageSystem s_Instance;

		List<StackEntry> _stack = new List<StackEntry>();
		eRequest _request = eRequest.None;
		Type _nextStageType;
		bool _bExitOnPush;
		List<TaskRunner> _commonTasks = new List<TaskRunner>();

		public StageSystem()
		{
			s_Instance = this;
			ChangeStageEvent = null;
		}

		public static StageSystem Instance { get { return s_Instance; } }

		static StageSystem _Get()
		{
			if (s_Instance == null)
				new StageSystem();
			return s_Instance;
		}

		// Leaves every stage of the stack and goes to T.
		public static void MoveStage<T>() where T : StageBase, new()
		{
			MoveStage(typeof(T));
		}

		public static void MoveStage(Type stageType)
		{
			StageSystem sys = _Get();
			sys._request = eRequest.Move;
			sys._nextStageType = stageType;
		}

		// Goes to T, keeping the current stage under it for PopStage. With bExitCurrent false the
		// current stage is only suspended (no OnExit) and gets ChangeStageEvent when it is current again.
		public static void PushStage<T>(bool bExitCurrent = true) where T : StageBase, new()
		{
			StageSystem sys = _Get();
			sys._request = eRequest.Push;
			sys._nextStageType = typeof(T);
			sys._bExitOnPush = bExitCurrent;
		}

		// Leaves the current stage and goes back to the one under it.
		public static void PopStage()
		{
			StageSystem sys = _Get();
			if (sys._stack.Count < 2)
				return;
			sys._request = eRequest.Pop;
			sys._nextStageType = sys._stack[sys._stack.Count - 2].stage.GetType();
		}

		// Leaves the current stage and enters it anew.
		public static void ReloadStage()
		{
			StageSystem sys = _Get();
			StageBase cur = sys._Current();
			if (cur == null)
				return;
			sys._request = eRequest.Reload;
			sys._nextStageType = cur.GetType();
		}

		public static int StackCount()
		{
			return _Get()._stack.Count;
		}

		public static StageBase GetCurrentStage()
		{
			return _Get()._Current();
		}

		public static int GetCurrentStageID()
		{
			StageBase cur = _Get()._Current();
			return cur == null ? -1 : cur.GetStageID();
		}

		public static string GetCurrentStageName()
		{
			StageBase cur = _Get()._Current();
			return cur == null ? string.Empty : cur.GetStageName();
		}

		// The ID of the stage asked for and not yet entered, or -1.
		public static int GetNextStageID()
		{
			StageSystem sys = _Get();
			if (sys._request == eRequest.None || sys._nextStageType == null)
				return -1;
			if (sys._request == eRequest.Pop)
				return sys._stack[sys._stack.Count - 2].stage.GetStageID();
			return ((StageBase)Activator.CreateInstance(sys._nextStageType)).GetStageID();
		}

		// A task that runs each frame beside the stages, whatever stage is current.
		public static void AddCommonPararellTask(IEnumerator task)
		{
			if (task != null)
				_Get()._commonTasks.Add(new TaskRunner(task));
		}

		StageBase _Current()
		{
			return _stack.Count == 0 ? null : _stack[_stack.Count - 1].stage;
		}

		// One frame: makes the change asked for, then steps the current stage and the common tasks.
		public void Update()
		{
			if (_request != eRequest.None)
				_ChangeStage();

			StageBase cur = _Current();
			if (cur != null)
				cur.Update();

			for (int i = 0; i < _commonTasks.Count; )
			{
				if (_commonTasks[i].Step())
					++i;
				else
					_commonTasks.RemoveAt(i);
			}
		}

		void _ChangeStage()
		{
			eRequest request = _request;
			Type nextType = _nextStageType;
			bool bExitOnPush = _bExitOnPush;
			_request = eRequest.None;
			_nextStageType = null;

			StageBase cur = _Current();
			StageBase next;

			if (request == eRequest.Pop)
			{
				StackEntry under = _stack[_stack.Count - 2];
				next = under.bExited ? (StageBase)Activator.CreateInstance(nextType) : under.stage;
				if (under.bExited)
					next.OnPrepareSceneChange();
				cur.StopAllTasks();
				cur.OnExit();
				_stack.RemoveAt(_stack.Count - 1);
				if (under.bExited)
				{
					under.stage = next;
					under.bExited = false;
					next.OnEnter();
				}
			}
			else
			{
				next = (StageBase)Activator.CreateInstance(nextType);
				next.OnPrepareSceneChange();

				if (request == eRequest.Push && cur != null)
				{
					if (bExitOnPush)
					{
						cur.StopAllTasks();
						cur.OnExit();
						_stack[_stack.Count - 1].bExited = true;
					}
				}
				else if (request == eRequest.Reload)
				{
					cur.StopAllTasks();
					cur.OnExit();
					_stack.RemoveAt(_stack.Count - 1);
				}
				else
				{
					for (int i = _stack.Count - 1; i >= 0; --i)
					{
						if (_stack[i].bExited)
							continue;
						_stack[i].stage.StopAllTasks();
						_stack[i].stage.OnExit();
					}
					_stack.Clear();
				}

				StackEntry entry = new StackEntry();
				entry.stage = next;
				_stack.Add(entry);
				next.OnEnter();
			}

			if (ChangeStageEvent != null)
				ChangeStageEvent(next.GetStageID());
		}
	}
}
