namespace EcResources.Logger
{
	public abstract class AbstractLogger:ILogger
	{
		// must be set via SetLogLevel. Information is standard.
		LogLevel n_logLevel = LogLevel.EInfo;

		/**
		 * Defines the minimum priority which should be displayed.
		 *
		 */
		public void SetLogLevel(LogLevel logLevel)
		{
			n_logLevel = logLevel;
		}

		public bool ProcessMessage(LogLevel logLevel)
		{
			// Assumes LogLevel values rise with priority; a level equal to the threshold passes.
			return (logLevel >= n_logLevel);
		}

		public abstract void LogMsg(LogEntry logEntry);
	}
}
