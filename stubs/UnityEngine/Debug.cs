// Stand-in for UnityEngine.Debug (Unity engine core): log lines to standard output, warnings and errors prefixed.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public class UnityException : Exception { public UnityException() { } public UnityException(string message) : base(message) { } }

	public static class Debug
	{
		static void Write(string prefix, object message) { Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString())); }
		public static void Log(object message) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
		public static void LogException(Exception exception) => Write("Exception: ", exception);
		public static void Assert(bool condition) { if (!condition) Write("Error: ", "Assertion failed"); }
		public static void Assert(bool condition, string message) { if (!condition) Write("Error: ", "Assertion failed: " + message); }
		/// <summary>
		/// Calls to these are dropped at compile time unless that symbol is defined; Unity draws
		/// the lines in the Scene view.
		/// </summary>
		[Conditional("UNITY_EDITOR_NEVER")] public static void DrawLine(Vector3 start, Vector3 end) { }
		[Conditional("UNITY_EDITOR_NEVER")] public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		[Conditional("UNITY_EDITOR_NEVER")] public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		[Conditional("UNITY_EDITOR_NEVER")] public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
