// Stand-in for Unity's Debug and LogType (UnityEngine): log calls go to the console and to Debug.Messages, which the host reads and EngineHost.Reset clears; written from the project's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public static class Debug
	{
		/// <summary>One logged message (host-facing).</summary>
		public sealed class Message
		{
			public readonly LogType type;
			public readonly string text;
			public readonly int frame;

			public Message(LogType type, string text, int frame)
			{
				this.type = type;
				this.text = text;
				this.frame = frame;
			}

			public override string ToString()
			{
				return this.type + ": " + this.text;
			}
		}

		private static readonly List<Message> s_Messages = new List<Message>();
		private static readonly object s_Lock = new object();

		/// <summary>Host-facing: every message logged since the start or the last EngineHost.Reset/ClearMessages, in order.</summary>
		public static IReadOnlyList<Message> Messages
		{
			get
			{
				lock(s_Lock)
				{
					return s_Messages.ToArray();
				}
			}
		}

		/// <summary>Host-facing: whether messages are also written to the console (default true).</summary>
		public static bool WriteToConsole
		{
			get;
			set;
		} = true;

		/// <summary>Host-facing: forgets the messages logged so far.</summary>
		public static void ClearMessages()
		{
			lock(s_Lock)
			{
				s_Messages.Clear();
			}
		}

		internal static void Write(LogType type, string text)
		{
			if(text == null)
			{
				text = "Null";
			}
			lock(s_Lock)
			{
				s_Messages.Add(new Message(type, text, Time.frameCount));
			}
			if(WriteToConsole)
			{
				if(type == LogType.Log)
				{
					Console.WriteLine(text);
				}
				else
				{
					Console.WriteLine("[" + type + "] " + text);
				}
			}
		}

		private static string Text(object message)
		{
			return message != null ? message.ToString() : "Null";
		}

		public static void Log(object message)
		{
			Write(LogType.Log, Text(message));
		}

		public static void Log(object message, Object context)
		{
			Write(LogType.Log, Text(message));
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, Text(message));
		}

		public static void LogWarning(object message, Object context)
		{
			Write(LogType.Warning, Text(message));
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, Text(message));
		}

		public static void LogError(object message, Object context)
		{
			Write(LogType.Error, Text(message));
		}

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception != null ? exception.ToString() : "Null");
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}
	}
}
