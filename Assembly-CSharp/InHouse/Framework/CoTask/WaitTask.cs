using System.Collections;

namespace InHouse.Framework.CoTask
{
	// A task that a stage task yields to wait until the wrapped task has run to its end
	// (`yield return new WaitTask(_LoadAsset(...))`).
	public class WaitTask : IEnumerator
	{
		IEnumerator _task;
		bool _bFinished;

		public WaitTask(IEnumerator task)
		{
			_task = task;
			_bFinished = (task == null);
		}

		public bool IsFinished { get { return _bFinished; } }

		public object Current { get { return _task == null ? null : _task.Current; } }

		public bool MoveNext()
		{
			if (_bFinished)
				return false;
			if (!_task.MoveNext())
				_bFinished = true;
			return !_bFinished;
		}

		public void Reset()
		{
		}
	}
}
