namespace Pridarix
{
	/// <summary>The application's shared state.</summary>
	public static class StatusManager
	{
		static StatusManager()
		{
			EngineTimer = new TimerManager();
		}

		/// <summary>The engine's clock since first use, in frame and fixed time.</summary>
		public static TimerManager EngineTimer { get; private set; }
	}
}
