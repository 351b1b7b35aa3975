using System;

namespace EcResources.Logger
{
	/**
	 * One log entry: its priority, its message and the exception that caused it.
	 */
	public class LogEntry
	{
		public LogEntry(LogLevel logLevel, LogMsg logMsg, Exception exception = null)
		{
			LogLevel = logLevel;
			Msg = logMsg;
			Exception = exception;
		}

		public LogLevel LogLevel { get; private set; }

		public LogMsg Msg { get; private set; }

		public Exception Exception { get; private set; }

		public override string ToString()
		{
			string text = LogLevel + ": " + Msg;
			return Exception == null ? text : text + ": " + Exception.Message;
		}
	}
}
