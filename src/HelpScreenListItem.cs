/*
 * A list item whose in/out animation switches the ChildAnimationLoop in its children on and off.
 * AutoScrollSnapper reads this looper's animationTime to time the next auto-scroll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelpScreenListItem : ListItem
{
    public ChildAnimationLoop looper;
    
    protected override void InitListItem()
    {
        base.InitListItem();
        looper = GetComponentInChildren<ChildAnimationLoop>();
        if(looper == null)
        {
            DebugUtils.LogError("Could not find looper : " + gameObject.name);
        }
    }

    public override void PlayAnimIn()
    {
		// Cancels a pending DelayAnimOut, so an item re-focused within 0.75 s keeps its animations
		// running.
		StopAllCoroutines();
        if(looper != null)
        {
            looper.EnableAllAnims(true);
        }
    }
    
    public override void PlayAnimOut()
    {
        StartCoroutine(DelayAnimOut());
    }
    
    IEnumerator DelayAnimOut()
    {
        yield return new WaitForSeconds(.75f);
        if(looper != null)
        {
            looper.EnableAllAnims(false);
        }
    }
}
