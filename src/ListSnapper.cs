/*
 * Watches a kinematic trigger zone, reports items entering or leaving it, and on request glides a
 * list section over timeToSnap seconds so a chosen item lines up with this object's position.
 * Unity's Start, Update and trigger callbacks forward to overridable methods. SnapListItems either
 * reports finished at once when the item is already aligned or starts a coroutine. The isSnapping
 * flag is set before that coroutine and cleared at its end, and it blocks new snaps and entry
 * events in between.
 */
using UnityEngine;
using System;
using System.Collections;

[RequireComponent(typeof(Rigidbody), typeof(BoxCollider))]
[ExecuteInEditMode]
public class ListSnapper : MonoBehaviour 
{
	/*---------------------------------------------
	 * EVENTS
	 *---------------------------------------------*/
	public event EventHandler<EventArgs> OnItemEntered;
	public event EventHandler<EventArgs> OnFinishedSnapping;
	public event EventHandler<EventArgs> OnItemExited;

	/*---------------------------------------------
	 * VARIABLES
	 *---------------------------------------------*/
	private bool isSnapping;
	private GameObject previousTrigger;
	/// <summary>
	/// Seconds a snap takes; at zero or less the loop never runs and the section jumps straight to
	/// its end position.
	/// </summary>
	public float timeToSnap = 1.0f;

	/*---------------------------------------------
	 * 
	 * UNITY METHODS
	 * 
	 *---------------------------------------------*/
	// Use this for initialization
	void Start () 
	{
		InitSnapper();
	}

	// Update is called once per frame
	void Update () 
	{
		UpdateSnapper();
	}

	void OnTriggerEnter(Collider other)
	{
		ItemEntered(other);
	}

	void OnTriggerExit(Collider other)
	{
		ItemExited(other);
	}

	/*---------------------------------------------
	 * 
	 * PUBLIC METHODS
	 * 
	 *---------------------------------------------*/
	public void SnapListItems(GameObject initiator, Transform chunkParent, ListDirection direction)
	{
		// A request made while a snap runs is dropped with no event.
		if(!isSnapping)
		{
			if(!isAlreadySnapped(initiator.transform, direction))
			{
				isSnapping = true;
				StartCoroutine(SnapToCenter(initiator, chunkParent, direction));
			}
			else
			{
				// An already aligned item still raises the finished event, so listeners handle
				// both paths the same way.
				FireFinishedSnapping(initiator);
			}
		}
	}

	/*---------------------------------------------
	 * 
	 * PROTECTED METHODS
	 * 
	 *---------------------------------------------*/
	protected virtual void InitSnapper()
	{
		// Kinematic and fully frozen so the body only supplies trigger callbacks and is never
		// moved by physics.
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	}

	protected virtual void UpdateSnapper()
	{

	}

	protected virtual void ItemEntered(Collider other)
	{
		bool shouldFire = false;
		//fire event only if the GameObject is not the list this snapper belongs to
		if(!isSnapping)  
		{
			ScrollableList target = other.gameObject.GetComponent<ScrollableList>();
			if(target == null)
			{
				shouldFire = true;
			}
			else
			{
				ScrollableList parent = transform.parent.GetComponent<ScrollableList>();
				// Instance IDs are compared so the list owning this snapper never reports itself.
				if(parent.GetInstanceID() != target.GetInstanceID())
				{
					shouldFire = true;
				}
			}
		}

		if(shouldFire)
		{
			if (OnItemEntered != null)
			{
				// The sender is the entering object, whereas the exit event sends this snapper.
				OnItemEntered(other.gameObject, null);
			}	
		}
	}

	protected virtual void ItemExited(Collider other)
	{
		if(OnItemExited != null)
		{
			OnItemExited(this, null);
		}
	}

	protected virtual void FireFinishedSnapping(GameObject initiator) 
	{
		if(OnFinishedSnapping != null) 
		{
			OnFinishedSnapping(initiator, null);
		}
	}

	/*---------------------------------------------
	 * 
	 * PRIVATE METHODS
	 * 
	 *---------------------------------------------*/
	private bool isAlreadySnapped(Transform toCheck, ListDirection dir)
	{
		bool val = false;
		//check for horizontal list
		if(dir == ListDirection.Horizontal)
		{
			// Only the axis the list scrolls along is compared.
			val = toCheck.position.x == transform.position.x;
		}
		//check for vertical list
		else
		{
			val = toCheck.position.y == transform.position.y; 
		}
		
		return val; 
	}

	//Does the snapping backend. Snaps the current child item to the centre
	private IEnumerator SnapToCenter(GameObject initiator, Transform chunkParent, ListDirection direction)
	{
		float currentTime = 0.0f;
		Vector3 startPos;
		Vector3 endPos;

		//check for horizontal list
		if(direction == ListDirection.Horizontal)
		{
			//set the start and end positions of the chunk
			startPos = chunkParent.transform.position;
			endPos = startPos;
			// With the snapper at local x 0 and the item at local x 3, the end x is -3, shifting
			// the section so the item meets the snapper.
			endPos.x = transform.localPosition.x - initiator.transform.localPosition.x; 
		}
		else  //vertical list
		{
			//set the start and end positions of the chunk
			startPos = chunkParent.transform.position;
			endPos = startPos;
			endPos.y = transform.localPosition.y - initiator.transform.localPosition.y;
		}

		while(currentTime < timeToSnap) 
		{
			// The fraction stays below 1 inside the loop; with timeToSnap 1 and 0.25 seconds
			// elapsed the section sits a quarter of the way.
			chunkParent.position = Vector3.Lerp(startPos, endPos, currentTime / timeToSnap); 
			currentTime += Time.deltaTime;
			yield return null;
		}

		// Covers the final partial frame so the section lands exactly on endPos.
		chunkParent.position = endPos;
		// Cleared before the event fires, so a handler can start the next snap.
		isSnapping = false;

		FireFinishedSnapping(initiator);	//fire snapping event
	}

}
