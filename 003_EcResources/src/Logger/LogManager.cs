using System;

namespace EcResources.Logger
{
	/**
	 * Hands out the global logger: a ConsoleLogger unless another one is set.
	 */
	public static class LogManager
	{
		private static ILogger n_globalLogger;

		public static ILogger GlobalLogger
		{
			get { return n_globalLogger ?? (n_globalLogger = new ConsoleLogger()); }
			set { n_globalLogger = value; }
		}

		/**
		 * Logs an exception with its message as an error.
		 */
		public static void LogException(this ILogger logger, Exception exception, LogMsg logMsg)
		{
			logger.LogMsg(new LogEntry(LogLevel.EError, logMsg, exception));
		}
	}
}
