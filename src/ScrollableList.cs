using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class ScrollableList : MonoBehaviour
{
	const float SCROLL_SPEED = 1;
	const bool USE_MOMENTUM = true;
	const float inertiaDuration = 1.0f;
	const float MOMENTUM_SPEED_MULTIPLIER = 5f;
	
	const bool ALLOW_BYPASS_SNAP_MOMENTUM = true;
	const float BYPASS_SNAP_MOMENTUM_SPEED_THRESHOLD = 5.0f;
		
	public event Action OnListInitialized;
	public event Action<ScrollState> OnStateChange;
	public event Action<int> OnScrolledToItem;
	
	public ListDirection direction;
	public float btnDisableDx = 1.0f;
	
    public ListSnapper listSnapper;
	public int startingIndex = 0;
	
	List<Transform> chunks;
	Transform chunkParent;
	Vector3 startMousePos = Vector3.zero;
	float prevDx = 0;
	ScrollState currentState = ScrollState.IDLE;
	ListItem currentSnappedItem;
    bool isHandlingMouseUp;
	
	float momentumSpeed;
	float timeMomentumMovementStarted;


    public bool IsSnappableList
    {
        get { return this.listSnapper != null; }
    }


	public int CurrentIndex
	{
		get
		{
			return this.chunks.IndexOf( this.currentSnappedItem.transform );
		}
	}
	
	public int Length
	{
		get
		{
			return this.chunks.Count;
		}
	}
	
	void Start()
	{	
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	
		this.InitializeList();
	}
	
	void Update()
	{
		this.ListenForInput();

		// Handle scrolling the list
		Vector3 currentMousePos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
		// calc distance moved
		float dx;

		if (this.direction == ListDirection.Horizontal)
		{
			dx = currentMousePos.x - this.startMousePos.x;
		}
		else
		{
			dx = currentMousePos.y - this.startMousePos.y;
		}

		dx *= SCROLL_SPEED;
		
		
		if( this.currentState == ScrollState.SCROLLING )
		{
			float moved = dx - prevDx;
		
			// move the amount from previous dx
			this.TranslateChunks( moved );
				
			// save off distance moved for the next frame
			prevDx = dx;
			
			this.updateMomentum( dx );
		}
		
		// while not touching the screen and momentum is still active
		if( this.currentState == ScrollState.IDLE && Math.Abs( this.momentumSpeed ) > 0 )
		{
			this.updateMomentumScrolling();
		}
	}
	
	public void EDITOR_MoveToIndex( int index )
	{
	}
	
	public void SnapToObject( GameObject gameObj )
	{
		// This isn't supported for non snappable lists. However, because it exists in the interface we need to make sure we don't break anything, if by some chance someone calls this on a non snappable list.
		if( this.IsSnappableList && this.chunks.Contains( gameObj.transform ) )
		{
			float dx = 0;
		
			if( this.direction == ListDirection.Horizontal )
			{
				dx = listSnapper.transform.position.x - gameObj.transform.position.x;
			}
			else
			{
				dx = listSnapper.transform.position.y - gameObj.transform.position.y;
			}
		
			this.TranslateChunks( dx );
		}
	}
	
	public void ScrollToItemAtIndex( int index )
	{
		if( IsIndexInBounds( index ) )
		{
			GameObject go = this.chunks[ index ].gameObject;
			this.SelectObject( go );
		}
	}
	
	/// <summary>
	/// Selects the object. If snapToObject is true, then gameObject is snapped to the snapping object. Defaults to true.
	/// </summary>
	/// <param name="gameObj">Game object.</param>
	/// <param name="snapToObject">If set to <c>true</c> snap to object.</param>
	public void SelectObject( GameObject gameObj, bool snapToObject = true )
	{
		ListItem li = gameObj.GetComponent<ListItem>();
		if( li != null && this.IsSnappableList )
		{
			if( snapToObject )
			{
				// if we are snapping to the object then we need to change the state to snapping
				this.ChangeState( ScrollState.SNAPPING );
			}
			
			// toggle off the old one
			if( this.currentSnappedItem == null )
			{
				this.currentSnappedItem = li;
				this.currentSnappedItem.PlayAnimIn();
			}
            else if( this.currentSnappedItem.GetInstanceID() != li.GetInstanceID() )
            {
                this.currentSnappedItem.PlayAnimOut();

                // save off the new one
			    this.currentSnappedItem = li;
			    this.currentSnappedItem.PlayAnimIn();
			}
			
			if( snapToObject )
			{
				// snap it to the snapper
				this.listSnapper.SnapListItems( li.gameObject, this.chunkParent, this.direction );
			}
		}
	}
	
	void InitializeList()
	{
		// Create a parent transform for all the chunks
		GameObject go = new GameObject( "ChunkMover" );
		go.transform.parent = this.transform;
		this.chunkParent = go.transform;
		
		// Create our list
		this.chunks = new List<Transform>();
		
		// gather all child objects that contain ScrollItems
		for( int i = 0; i < this.transform.childCount; i++ )
		{
			Transform t = this.transform.GetChild( i );
			if( t.GetComponent<ListItem>() != null )
			{
				this.chunks.Add( t );
			}
		}
		
		// Get all the chunks
		foreach( Transform chunk in this.chunks )
		{
			chunk.parent = this.chunkParent;
		}
		
		// Sort the list
		if( this.direction == ListDirection.Horizontal )
		{
			this.chunks.Sort( new HorizontalCompare() );
		}
		else
		{
			this.chunks.Sort( new VerticalCompare() );
		}
		
		// Setup the snapper
		if( this.IsSnappableList )
		{
			this.listSnapper.OnItemEntered += HandleSnapperOnItemEntered;
			this.listSnapper.OnFinishedSnapping += HandleSnapperOnFinishedSnapping;
		}

		if( this.OnListInitialized != null )
		{
			this.OnListInitialized();
		}
    }


	bool IsIndexInBounds( int index )
	{
		// check that we are not out of bounds
		return (index > -1 && this.chunks.Count > 0 && index < chunks.Count);
	}

	void HandleSnapperOnFinishedSnapping (object sender, EventArgs e)
	{
		GameObject go = sender as GameObject;
	
		this.ChangeState( ScrollState.IDLE );

		int index = this.chunks.IndexOf( go.transform );

		if (this.OnScrolledToItem != null)
		{
			this.OnScrolledToItem( index );
		}
	}
	
	void HandleSnapperOnItemEntered (object sender, EventArgs e)
	{
		GameObject go = sender as GameObject;
		this.SelectObject( go, false );
	}

	void ListenForInput()
	{
		if( this.currentState != ScrollState.SNAPPING )
		{
			// Are we touching a peice of the scrollable list?
			if( Input.GetMouseButtonDown( 0 ) )
			{
				Vector3 currentMousePos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
				
				// is the mouse click over our transform
				Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
				RaycastHit[] hits = Physics.RaycastAll( ray );
				
				foreach( RaycastHit hit in hits )
				{
					ScrollableList sl = hit.transform.gameObject.GetComponent<ScrollableList>();
					if( sl != null && sl.GetInstanceID() == this.GetInstanceID())
					{
						startMousePos = currentMousePos;
						prevDx = 0;
						
						this.ChangeState( ScrollState.SCROLLING );

						isHandlingMouseUp = true;
						break;
					}
				}
			}

            if( Input.GetMouseButtonUp( 0 ) && this.isHandlingMouseUp )
            {
			    startMousePos = Vector3.zero;
			    prevDx = 0;
			
			    isHandlingMouseUp = false;
			
			    if( this.IsSnappableList ) // if we are picking items from the list then snap back in if not we are idle
			    {
			    	this.SelectObject( this.currentSnappedItem.gameObject );

			    	// kill momentum
			    	this.stopMomentum();
			    }
			    else
			    {
			    	this.ChangeState( ScrollState.IDLE );
				
			    	this.timeMomentumMovementStarted = Time.time;
			    }
            }
        }
    }
	
	void ChangeState( ScrollState newState )
	{
		if( this.currentState != newState )
		{
			// Handle down state activation of UI elements
			if( this.currentState == ScrollState.IDLE || newState == ScrollState.IDLE )
			{
				StopCoroutine( "DelayActivation" );
				StartCoroutine( "DelayActivation", ( newState == ScrollState.IDLE ) );
			}
        }

	    this.currentState = newState;

	    if( this.OnStateChange != null )
	    {
	    	this.OnStateChange( newState );
	    }
	}

	// Delay the activation of list item buttons.
	IEnumerator DelayActivation( bool activate )
	{
		if( activate )
		{
			WaitForSeconds waitTime = new WaitForSeconds( 0.5f );
			yield return waitTime; // Wait a bit so the list can move.

			// Checks if the mouse has moved over which buttons can be active.
			this.SetChildButtonActivation();
		}
		else
		{
			// Poll with the mouse for it's distance moved.
			int samples = 5;
			float sampleTime = 0.5f / samples;
			Vector3 startMousePos = Input.mousePosition;
			WaitForSeconds waitTime = new WaitForSeconds( sampleTime );

			for( int i = 0; i < samples; ++i )
			{
				Vector3 currentMousePos = Input.mousePosition;
				float distance = Mathf.Abs( Vector3.Distance( currentMousePos, startMousePos ) );

				if( distance > BYPASS_SNAP_MOMENTUM_SPEED_THRESHOLD )
				{
					// Set the button activation here as well so the the active state does not look off.
					// It will override it in currentState == idle case.
					this.SetChildButtonActivation();
					yield break;
				}

				yield return waitTime;
			}

			this.SetChildButtonActivation();
		}
	}

	// Set the active state of tk2d buttons in the children of this list.
	void SetChildButtonActivation()
	{
		tk2dButton[] childButtons = this.GetComponentsInChildren<tk2dButton>();
		foreach( var childButton in childButtons )
		{
			childButton.DisableButtonActions = (this.currentState != ScrollState.IDLE);
		}
	}
	
	void TranslateChunks( float dx )
	{
		Vector3 localPos = this.chunkParent.localPosition;
		
		// Move in X or Y
		if( this.direction == ListDirection.Horizontal )
		{
			localPos.x += dx;
		}
		else
		{
			localPos.y += dx;
		}
		
		this.chunkParent.localPosition = localPos;
	}
	
	void updateMomentum( float newMomentumSpeed )
	{
		this.momentumSpeed = newMomentumSpeed;
		this.momentumSpeed *= MOMENTUM_SPEED_MULTIPLIER;
	}
	
	void stopMomentum()
	{
		this.momentumSpeed = 0;
	}
	
	void updateMomentumScrolling()
	{
		if( this.currentState == ScrollState.IDLE && Math.Abs( this.momentumSpeed ) > 0 )
		{
			// Time since started moving with mometum
			float dT = Time.time - this.timeMomentumMovementStarted;
			// decay factor
			float lerpParam = dT / inertiaDuration;
			// decay the inertia speed out over time - this may or may not be the correct way to ensure a smooth deceleration.
			float inertiaSpeedDecay = Mathf.Lerp( this.momentumSpeed, 0, lerpParam );
			// calc the distance to move
			float dx = inertiaSpeedDecay * Time.deltaTime;
			dx *= SCROLL_SPEED;
			
			TranslateChunks( dx );

			prevDx = dx;
			
			// if we are finished decaying
			if( lerpParam >= 1 )
			{
				stopMomentum();
			}
		}
	}
}

public class HorizontalCompare : IComparer<Transform>
{
	public int Compare( Transform left, Transform right)
	{
		if( left.position.x == right.position.x )
		{
			return 0;
		}
		else
		{
			if( left.position.x > right.position.x )
			{
				return 1;
			}
			else
			{
				return -1;
			}
		}
	}
}

public class VerticalCompare : IComparer<Transform>
{
	public int Compare( Transform left, Transform right)
	{
		if( left.position.y == right.position.y )
		{
			return 0;
		}
		else
		{
			if( left.position.y < right.position.y )
			{
				return 1;
			}
			else
			{
				return -1;
			}
		}
	}
}

public class DepthCompare : IComparer<Transform>
{
	public int Compare( Transform left, Transform right)
	{
		if( left.position.z == right.position.z )
		{
			return 0;
		}
		else
		{
			if( left.position.z > right.position.z )
			{
				return 1;
			}
			else
			{
				return -1;
			}
		}
	}
}
