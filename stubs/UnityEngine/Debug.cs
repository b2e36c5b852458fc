// Stand-in for the Unity engine: UnityEngine.Debug, messages to the console (and to Application.logMessageReceived).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static readonly Logger logger = new Logger();

		public static void Log(object message) { Write(LogType.Log, message, null); }

		public static void LogWarning(object message) { Write(LogType.Warning, message, null); }

		public static void LogError(object message) { Write(LogType.Error, message, null); }

		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }

		static void Write(LogType type, object message, string stack)
		{
			string text = message == null ? "Null" : message.ToString();
			if (logger.logEnabled) {
				string prefix = type == LogType.Log ? "" : type + ": ";
				// Messages are written to standard output here instead of Unity's Console window
				// and log file.
				Console.WriteLine(prefix + text + (stack == null ? "" : "\n" + stack));
			}
			Application.RaiseLog(text, stack ?? string.Empty, type);
		}
	}
}
