using System.Collections;
using System.Collections.Generic;

namespace InHouse.Framework.CoTask
{
	// Steps one task (an IEnumerator) a frame at a time. A task that yields another IEnumerator
	// (a WaitTask or a nested task) waits until that one has run to its end; any other value
	// (`yield return true`, `null`, `0`) waits for the next frame.
	public class TaskRunner
	{
		Stack<IEnumerator> _stack = new Stack<IEnumerator>();

		public TaskRunner(IEnumerator task)
		{
			if (task != null)
				_stack.Push(task);
		}

		public bool IsFinished { get { return _stack.Count == 0; } }

		// Runs the task up to its next wait. Returns false once the task has ended.
		public bool Step()
		{
			while (_stack.Count > 0)
			{
				IEnumerator top = _stack.Peek();
				if (!top.MoveNext())
				{
					_stack.Pop();
					continue;
				}

				IEnumerator nested = top.Current as IEnumerator;
				if (nested != null)
				{
					_stack.Push(nested);
					continue;
				}
				return true;
			}
			return false;
		}
	}
}
