using System.Collections;
using System.Collections.Generic;
using InHouse.Framework.CoTask;

namespace InHouse.Framework
{
	// One stage of the game (start, login, patch, lobby, battle, ...). The stage system calls
	// OnPrepareSceneChange before the change (the old stage is still current), OnEnter when the
	// stage becomes current and OnExit when it is left. The tasks that OnEnter starts with
	// StartTaskSerial run one after another, a frame at a time; those started with
	// StartTaskPararell run beside them. Once every serial task has ended the stage's
	// OnUpdateAfterStagePrework runs each frame.
	public abstract class StageBase
	{
		List<TaskRunner> _serialTasks = new List<TaskRunner>();
		List<TaskRunner> _pararellTasks = new List<TaskRunner>();

		public abstract int GetStageID();
		public abstract void OnPrepareSceneChange();
		public abstract void OnEnter();
		public abstract void OnExit();
		protected abstract void OnUpdateAfterStagePrework();

		public string GetStageName()
		{
			return GetType().Name;
		}

		// True while serial tasks of the stage are still running.
		public bool IsWorkingPrework
		{
			get { return _serialTasks.Count > 0; }
		}

		public void StartTaskSerial(IEnumerator task)
		{
			if (task != null)
				_serialTasks.Add(new TaskRunner(task));
		}

		public void StartTaskPararell(IEnumerator task)
		{
			if (task != null)
				_pararellTasks.Add(new TaskRunner(task));
		}

		public void StopAllTasks()
		{
			_serialTasks.Clear();
			_pararellTasks.Clear();
		}

		// One frame of the stage: the first serial task, every parallel task, then the
		// stage's own update once the serial tasks are done.
		public void Update()
		{
			if (_serialTasks.Count > 0)
			{
				TaskRunner task = _serialTasks[0];
				if (!task.Step() && _serialTasks.Count > 0 && _serialTasks[0] == task)
					_serialTasks.RemoveAt(0);
			}

			for (int i = 0; i < _pararellTasks.Count; )
			{
				if (_pararellTasks[i].Step())
					++i;
				else
					_pararellTasks.RemoveAt(i);
			}

			if (_serialTasks.Count == 0)
				OnUpdateAfterStagePrework();
		}
	}
}
