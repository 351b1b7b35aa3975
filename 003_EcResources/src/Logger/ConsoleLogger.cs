/*
 * Writes each non-null log entry at or above the minimum level to standard error.
 */
using System;

namespace EcResources.Logger
{
	
	public class ConsoleLogger:AbstractLogger
	{
		public override void LogMsg(LogEntry logEntry)
		{
			if (logEntry == null)
			{
				return;
			}
			// Drops entries below the minimum level, which is EInfo by default.
			if (!ProcessMessage(logEntry.LogLevel))
			{
				return;
			}
			
			Console.Error.WriteLine(logEntry.ToString());
		}
	}
}
