/*
 * Routes log text into three static events, one per severity, so listeners receive both the
 * program's own messages and those Unity logs itself. The static constructor registers
 * ConsoleRedirect as Unity's log callback, which maps Unity log types onto the same events with
 * IsFromUnityRuntime set true. WriteToLog lets extra callbacks join or leave that registration.
 * Log and LogWarning compile away unless DEBUG_BUILD or FORCE_OUTPUT is defined, while LogError is
 * kept in every build. RecordTime and PrintTimes queue labelled timestamps and then walk through
 * them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DaltaRa.Diagnostics
{

	public class DebugUtils
	{
		/// <summary>
		/// This is the combined callback handed to Unity; it starts as ConsoleRedirect and grows or
		/// shrinks through WriteToLog.
		/// </summary>
		public static Application.LogCallback logCallbackDelegate;
 		
		public static event EventHandler<DebugEventArgs> LoggedMessage;
		public static event EventHandler<DebugEventArgs> LoggedWarning;
		public static event EventHandler<DebugEventArgs> LoggedError;

		public static event Application.LogCallback WriteToLog
		{	
			add
			{
				// Re-registering after each change is needed because += makes a new delegate
				// instance, and Unity keeps only the one it was given.
				DebugUtils.logCallbackDelegate += value;
				Application.RegisterLogCallback(DebugUtils.logCallbackDelegate);
			}
			remove
			{
				DebugUtils.logCallbackDelegate -= value;
				Application.RegisterLogCallback(DebugUtils.logCallbackDelegate);
			}
		}
		
		/// <summary>
		/// These are paired queues: entry n of timeStr labels entry n of times, and RecordTime
		/// enqueues to both so they stay in step.
		/// </summary>
		private static Queue<string> timeStr = new Queue<string>(20);
		private static Queue<float> times = new Queue<float>(20);

		static DebugUtils()
		{ 
			DebugUtils.logCallbackDelegate = new Application.LogCallback(ConsoleRedirect);
			Application.RegisterLogCallback(DebugUtils.logCallbackDelegate);
		}
        
        public static void RecordTime(string message)
        {
            timeStr.Enqueue(message);
			times.Enqueue(Time.realtimeSinceStartup);
        }
        
        public static void PrintTimes()
        {
            float totalTime = 0.0f;
			float longestTime = 0.0f;
			string longestValue = string.Empty;
			// Starting from the first timestamp makes the first gap measured zero.
			float prevTime = times.Count > 0 ? times.Peek() : 0f;
			float currentTime = prevTime;
			float firstTime = prevTime;
			float timeTotal = 0;
			string message = string.Empty;
			while(times.Count > 0)
			{
				currentTime = times.Dequeue();
                message = timeStr.Dequeue();
				// This is the gap since the previous mark; for example, marks at 1.0, 1.5 and 3.0
				// seconds give gaps 0, 0.5 and 1.5, so the third message is the longest and
				// totalTime is 2.0.
				timeTotal = currentTime - prevTime;
				if(timeTotal > longestTime)
				{
					longestTime = timeTotal;
					longestValue = message;
				}
				prevTime = currentTime;
			}
			totalTime = currentTime - firstTime;
		}
		
		/// <summary>
		/// With neither symbol defined, calls to this method are removed at compile time, including
		/// evaluation of their arguments.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG_BUILD")]
		[System.Diagnostics.Conditional("FORCE_OUTPUT")]
		public static void Log(string toTrace)
		{
            DebugUtils.OnLogMessage(toTrace, false);
        }
		
		[System.Diagnostics.Conditional("DEBUG_BUILD")]
		[System.Diagnostics.Conditional("FORCE_OUTPUT")]
		public static void LogWarning(string toTrace)
		{
            DebugUtils.OnLogWarning(toTrace, false);
		}

		public static void LogError(string toTrace)
		{
			DebugUtils.OnLogError(toTrace, false);
		}

        private static void ConsoleRedirect(string logString, string stackTrace, LogType type)
		{
            switch (type)
            {
                case LogType.Log:
                    DebugUtils.OnLogMessage(logString, true);
                    break;
                case LogType.Warning:
                    DebugUtils.OnLogWarning(logString, true);
                    break;
                // Error, Assert and Exception all go to the error event.
                default:
                    DebugUtils.OnLogError(logString, true);
                    break;
            }
        }

        private static void OnLogMessage(string toTrace, bool fromUnityRuntime)
        {
            // The null check avoids a NullReferenceException when nobody subscribes; sender is
            // null because these are static events.
            if (DebugUtils.LoggedMessage != null)
            {
                DebugUtils.LoggedMessage(null, new DebugEventArgs(toTrace, fromUnityRuntime));
            }
        }

        private static void OnLogWarning(string toTrace, bool fromUnityRuntime)
        {
            if (DebugUtils.LoggedWarning != null)
            {
                DebugUtils.LoggedWarning(null, new DebugEventArgs(toTrace, fromUnityRuntime));
            }
        }

        private static void OnLogError(string toTrace, bool fromUnityRuntime)
        {
            if (DebugUtils.LoggedError != null)
            {
                DebugUtils.LoggedError(null, new DebugEventArgs(toTrace, fromUnityRuntime));
            }
        }


        public class DebugEventArgs : EventArgs
		{	
			public DebugEventArgs(string message, bool fromUnityRuntime)
			{
                this.Message = message;
				this.IsFromUnityRuntime = fromUnityRuntime;
			}

            public string Message
			{
				get;
				private set;
			}
			
			public bool IsFromUnityRuntime
			{
				get;
				private set;
			}
		}
	}
}
