/// <summary>
/// The project's logging calls. Debug and info go to the engine log, warnings and errors to its
/// warning and error channels (LogWriter listens to all of them).
/// </summary>
public static class LogManager
{
	public static void Log_Debug(string message)
	{
		UnityEngine.Debug.Log(message);
	}

	public static void Log_Info(string message)
	{
		UnityEngine.Debug.Log(message);
	}

	public static void Log_Warn(string message)
	{
		UnityEngine.Debug.LogWarning(message);
	}

	public static void Log_Error(string message)
	{
		UnityEngine.Debug.LogError(message);
	}
}
