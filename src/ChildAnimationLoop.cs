/*
 * Restarts every Animation below this object together and repeats that every animationTime
 * seconds. Start collects the Animation components once. EnableAllAnims rewinds and plays them,
 * then schedules LoopAfterTime, which calls EnableAllAnims(true) again, so the cycle keeps itself
 * going.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChildAnimationLoop : MonoBehaviour 
{
	public float animationTime;
	
	private Animation[] childAnimations;
	
	private void Start()
	{
		childAnimations = GetChildAnimations();
	}
	
	/// <summary>
	/// Walks all descendants depth-first with an explicit stack; the object's own Animation is left
	/// out because only its children are pushed.
	/// </summary>
	private Animation[] GetChildAnimations()
	{
		List<Animation> animsList = new List<Animation>();
		
		Stack<Transform> nodeContainer = new Stack<Transform>();
		
		for (int i = 0; i < transform.childCount; i++)
		{
			nodeContainer.Push(transform.GetChild(i));
		}
		
		while (nodeContainer.Count > 0)
		{
			Transform currentTransform = nodeContainer.Pop();
			Animation currentAnim = currentTransform.GetComponent<Animation>();
			if (currentAnim != null)
			{
				animsList.Add(currentAnim);
			}
			for (int i = 0; i < currentTransform.childCount; i++)
			{
				nodeContainer.Push(currentTransform.GetChild(i));
			}
		}
		
		return animsList.ToArray();
	}
		
	private IEnumerator LoopAfterTime()
	{
		yield return new WaitForSeconds(animationTime);
		EnableAllAnims(true);
	}
	
	public void EnableAllAnims(bool isEnabled)
	{
		foreach(Animation animParent in childAnimations)
		{
			foreach (AnimationState childAnim in animParent)
			{
				if (isEnabled)
				{
					animParent[childAnim.name].speed = 1;
				}
				else
				{
					animParent[childAnim.name].speed = 0;
				}		
			
				// Rewinding before Play makes each clip start from its beginning, so with speed 0
				// it holds its first frame.
				animParent[childAnim.name].time = 0;
				animParent.Play(childAnim.name);
			}
		}
		
		// StopCoroutine by name only stops coroutines that were started by name, which is why
		// StartCoroutine also uses the string; this keeps a single pending loop.
		StopCoroutine("LoopAfterTime");
		StartCoroutine("LoopAfterTime");
	}
}
