// Stand-in for the Unity engine (UnityEngine): Debug: Log writes one line to standard output at once; Draw* draw nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) => message == null ? "Null" : message.ToString();

		public static void Log(object message) => Console.Out.WriteLine(Text(message));
		public static void Log(object message, Object context) => Console.Out.WriteLine(Text(message));

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
