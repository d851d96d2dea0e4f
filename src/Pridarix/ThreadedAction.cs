using System.Threading;
using System.Collections;
using System.Runtime.ExceptionServices;

namespace Pridarix
{
	public class ThreadedAction
	{
		private bool _isDone = false;
		private ExceptionDispatchInfo _error;

		public ThreadedAction(System.Action action)
		{
			var thread = new Thread(delegate()
			{
				try
				{
					if (action != null)
						action();
				}
				catch (System.Exception e)
				{
					_error = ExceptionDispatchInfo.Capture(e);
				}
				// This is set even for a null action, or one that throws: WaitForComplete then
				// ends by throwing the action's exception.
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
			if (_error != null)
				_error.Throw();
		}
	}
}
