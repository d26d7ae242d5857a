// Stand-in for the Unity engine: the log, written to standard error one line per message.
namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { System.Console.Error.WriteLine(Text(message)); }
		public static void LogError(object message) { System.Console.Error.WriteLine("Error: " + Text(message)); }
	}
}
