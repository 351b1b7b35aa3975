namespace EcResources.Logger
{
	/**
	 * Messages that are logged.
	 */
	public enum LogMsg
	{
		EErrLangManInvalidLanguages
	}
}
