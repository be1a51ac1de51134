/*
 * Measures frames per second by counting frames over each Frequency interval, 0.5 seconds by
 * default, in an endless coroutine begun at Start, and raises Update after every measurement.
 */
using UnityEngine;
using System;
using System.Collections;

public class FPSCounter : MonoBehaviour
{
	float frequency = 0.5f;
	
	public event EventHandler<FPSEventArgs> Update;
	public virtual void Start()
	{
		StartCoroutine(FPS());
	}
	private IEnumerator FPS()
	{
		for(;;){
			int lastFrameCount = Time.frameCount;
			float lastTime = Time.realtimeSinceStartup;
			yield return new WaitForSeconds(Frequency);
			float timeSpan = Time.realtimeSinceStartup - lastTime;
			int frameCount = Time.frameCount - lastFrameCount;
			
			// For example, 31 frames over 0.52 seconds of real time gives 59.6, which rounds to
			// 60.
			FramesPerSec = Mathf.RoundToInt((float)frameCount / timeSpan);
			OnUpdate();
		}
	}
	
	protected virtual void OnUpdate()
	{
		if(Update != null)
		{
			Update(this, new FPSEventArgs(this));
		}
	}
	public float Frequency
	{
		get
		{
			return frequency;
		}
		protected set
		{
			frequency = value;
		}
	}
	
	public int FramesPerSec
	{
		get;
		protected set;
	}
}
