/*
 * Auto-advances a scrollable list in a back-and-forth sweep each time a snap finishes. After the
 * base snap event, it starts a coroutine that waits and then calls ScrollToItemAtIndex with the
 * index from GetNextIndex. The wait is the snapped item's looper animationTime if it has one, or
 * else autoScrollTime. When the list reports SCROLLING or SNAPPING, any pending scroll is
 * cancelled, and SCROLLING also turns auto-scrolling off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoScrollSnapper : ListSnapper
{
    public ScrollableList listToAutoScroll;
    public float autoScrollTime = 1f;

    /// <summary>
    /// Starts true and is cleared on the first SCROLLING state; nothing in this class sets it back,
    /// so auto-scrolling stays off for the rest of this component's life.
    /// </summary>
    bool isAutoScrolling = true;
    /// <summary>
    /// Sweep direction, flipped by GetNextIndex when it reaches either end of the list.
    /// </summary>
    bool isMovingForward = true;
    GameObject currentFocus;
    
    protected override void InitSnapper()
    {
        base.InitSnapper();
        // Subscribing here lets state changes on the list cancel or disable the auto-scroll
        // scheduled in FireFinishedSnapping.
        listToAutoScroll.OnStateChange += HandleListToAutoScrollOnStateChange;
    }
    
	protected override void FireFinishedSnapping(GameObject initiator)
	{
		base.FireFinishedSnapping(initiator);
        if(isAutoScrolling)
        {
            // A HelpScreenListItem's looper animationTime takes precedence over autoScrollTime;
            // with no looper and autoScrollTime 0, only an error is logged and no further scroll
            // is scheduled.
            HelpScreenListItem item = initiator.GetComponent<HelpScreenListItem>();
            if(item != null && item.looper != null)
            {
                float animCycleDelay = item.looper.animationTime;
                StartCoroutine(ScrollAfterDelay(animCycleDelay));
            }
            else if(autoScrollTime != 0)
            {
                StartCoroutine(ScrollAfterDelay(autoScrollTime));
            }
            else
            {
                Debug.LogError("FireFinishedSnapping : can not determine scroll time for : " + gameObject.name);
            }
        }
	}
    
    private void HandleListToAutoScrollOnStateChange(ScrollState newState)
    {
        if(newState == ScrollState.SCROLLING || newState == ScrollState.SNAPPING)
        {
            // StopAllCoroutines stops every coroutine started on this component, not only a
            // pending ScrollAfterDelay, so the queued jump cannot fire during a scroll or snap.
            StopAllCoroutines();
            if(newState == ScrollState.SCROLLING)
            {
                isAutoScrolling = false;
            }
        }
    }
    
    IEnumerator ScrollAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        int nextIndex = GetNextIndex();
        listToAutoScroll.ScrollToItemAtIndex(nextIndex);
    }
    
    /// <summary>
    /// Example with Length 4 moving forward: from index 2 the next is 3, which equals Length - 1,
    /// so the direction flips; going back from 3 gives 2, then from 1 gives 0, which flips forward
    /// again.
    /// </summary>
    int GetNextIndex()
    {
        int nextIndex = 0;
        int currentIndex = listToAutoScroll.CurrentIndex;
        if(isMovingForward)
        {
            nextIndex = (currentIndex + 1) % listToAutoScroll.Length;
            if(nextIndex == listToAutoScroll.Length - 1)
            {
                isMovingForward = false;
            }
        }
        else
        {
            nextIndex = (currentIndex - 1) % listToAutoScroll.Length;
            if(nextIndex == 0)
            {
                isMovingForward = true;
            }
        }
        
        return nextIndex;
        
    }
}
