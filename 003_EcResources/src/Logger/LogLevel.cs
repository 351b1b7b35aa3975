namespace EcResources.Logger
{
	/**
	 * Priority of a log entry, from the lowest to the highest.
	 */
	public enum LogLevel
	{
		EInfo,
		EError
	}
}
