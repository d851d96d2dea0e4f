using System.Threading;
using System.Collections;

namespace Pridarix
{
	public class ThreadedAction
	{
		private bool _isDone = false;

		public ThreadedAction(System.Action action)
		{
			var thread = new Thread(delegate()
			{
				if (action != null)
					action();
				// This is set even for a null action. If the action throws, it is never set, and
				// WaitForComplete never ends.
				_isDone = true;
			});
			thread.Start();
		}

		//example of usage as a coroutine
		public IEnumerator WaitForComplete()
		{
			while(!_isDone)
			{
				yield return null;
			}
		}
	}
}
