/*
 * Event payload carrying the beat length in seconds, the current time and a running count of
 * beats.
 */
using UnityEngine;
using System;

public class BeatHitEventArgs : EventArgs
{
	public readonly float secondsPerBeat;
	public readonly float currentTime;
	public readonly long beatCount;

	
	public BeatHitEventArgs(float secondsPerBeat, float currentTime, long beatCount)
	{
		this.beatCount = beatCount;
		this.currentTime = currentTime;
		this.secondsPerBeat = secondsPerBeat;	
	}
}
