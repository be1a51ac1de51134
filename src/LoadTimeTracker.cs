#region

using System.Collections.Generic;
using UnityEngine;

#endregion

/// <summary>
/// Wrapper class over the time tracking facilities. I.e. Time.realtimeSinceStartup,
/// which will be used to track runtime events:
/// 
///     1. Loading scenes -- mainly when a scene is completely loaded and unity says 0% loading
///     2. Loading objects --
/// </summary>
public class LoadTimeTracker
{
	private const int INITIAL_CAPACITY = 20;
	private const string LOAD_TIME_SUFFIX = "LOAD_TIME";
	private Stack<float> timestamps;

	public LoadTimeTracker()
	{
		timestamps = new Stack<float>(INITIAL_CAPACITY);
		timestamps.Push(0);
	}

	public void PushNewTimeStamp()
	{
		timestamps.Push(GetCurrentTime());
	}

	public void PopTimeStamp()
	{
		// Sanity condition.
		if (timestamps.Count > 1)
		{
			timestamps.Pop();
		}
	}

	public void LogTimeDt(string timeDtSource, bool forceLog = false)
	{
		float oldStamp = timestamps.Peek();
		float nowStamp = GetCurrentTime();
		float timeDt = nowStamp - oldStamp;

		if (!Application.isEditor)
		{
			LogStat(timeDtSource, timeDt);
		}

		Trace(timeDtSource, timeDt, forceLog);
	}

	private float GetCurrentTime()
	{
		return Time.realtimeSinceStartup;
	}

	private void Trace(string source, float timeValue, bool forceLog)
	{
		string trace = "[LoadTimeTracker] " + source + " dt: " + (timeValue).ToString();

		if (!forceLog)
		{
			return;
		}

		MonoBehaviour.print(trace);
	}

	private void LogStat(string source, float timeValue)
	{
		string sEventName = Stats.LOAD_TIME + source;
		GA.API.Design.NewEvent(sEventName, timeValue);
	}
}
