namespace EcResources.Logger
{
	/**
	 * A logger that receives log entries.
	 */
	public interface ILogger
	{
		void SetLogLevel(LogLevel logLevel);

		bool ProcessMessage(LogLevel logLevel);

		void LogMsg(LogEntry logEntry);
	}
}
