/*
 * Groups shapes whose movement is tied together and turns that grouping into ShapeMovementLinkage
 * records for a given shape. Membership is held in three lists: a shared list, where every member
 * links to every other member, and control and target lists, where control shapes link one way to
 * target shapes. The two getLinkData methods collect links in each direction. Each link carries
 * the axis bit mask that getMovementValue builds from the eight movement flags.
 */
using UnityEngine;

public class LinkedShapesSet : MonoBehaviour {

	public System.Collections.Generic.List<Shape> shapesInSet;
	public System.Collections.Generic.List<Shape> controlShapesInSet; // Shapes in this set can hit target shapes to move those shapes
	public System.Collections.Generic.List<Shape> targetShapesInSet; // Shapes in this set can be hit by control shapes to move those shapes

	public bool moveX;
	public bool moveY;
	public bool mirrorX;
	public bool mirrorY;
	public bool moveXmoveY;
	public bool moveYmoveX;
	public bool moveXmirrorY;
	public bool moveYmirrorX;

	// helper method to return list of links to request when serializing shape in set
	public System.Collections.Generic.List<ShapeMovementLinkage > getLinkDataForShapesControlledByMe(Shape participant)
	{
		System.Collections.Generic.List<ShapeMovementLinkage> returnValue = new System.Collections.Generic.List<ShapeMovementLinkage>();
		// A shared member links to every other shared member; null entries and the participant
		// itself are skipped. All three lists must be assigned, since Contains is called on them
		// directly.
		if( isShapeInSet( participant ) )
		{
			foreach(Shape sharedShape in shapesInSet)
			{
				if(sharedShape != null && sharedShape != participant)
				{
					ShapeMovementLinkage movementLinkage = new ShapeMovementLinkage();
					movementLinkage.LinkedShape = sharedShape;
					movementLinkage.MovementAxes = getMovementValue();
					
					returnValue.Add(movementLinkage);
				}
			}
		}
		
		// Both blocks can add entries, so a control shape that is also shared gets its shared
		// links followed by its target links, and a shape listed in both the shared and target
		// lists appears twice.
		if( isShapeInControlSet( participant ) )
		{
			foreach(Shape sharedShape in targetShapesInSet)
			{
				if(sharedShape != null && sharedShape != participant)
				{
					ShapeMovementLinkage movementLinkage = new ShapeMovementLinkage();
					movementLinkage.LinkedShape = sharedShape;
					movementLinkage.MovementAxes = getMovementValue();
					
					returnValue.Add(movementLinkage);
				}
			}
		}
		
		return returnValue;
	}
	// helper method to return list of links to request when serializing shape in set
	public System.Collections.Generic.List<ShapeMovementLinkage > getLinkDataForShapesControllingMe(Shape participant)
	{
		System.Collections.Generic.List<ShapeMovementLinkage> returnValue = new System.Collections.Generic.List<ShapeMovementLinkage>();
		if( isShapeInSet( participant ) )
		{
			foreach(Shape sharedShape in shapesInSet)
			{
				if(sharedShape != null && sharedShape != participant)
				{
					ShapeMovementLinkage movementLinkage = new ShapeMovementLinkage();
					movementLinkage.LinkedShape = sharedShape;
					movementLinkage.MovementAxes = getMovementValue();
					
					returnValue.Add(movementLinkage);
				}
			}
		}

		// Mirrors the controlled-by direction: a target participant gets one link per control
		// shape, each with the same mask as the shared links.
		if( isShapeInTargetSet( participant ) )
		{
			foreach(Shape sharedShape in controlShapesInSet)
			{
				if(sharedShape != null && sharedShape != participant)
				{
					ShapeMovementLinkage movementLinkage = new ShapeMovementLinkage();
					movementLinkage.LinkedShape = sharedShape;
					movementLinkage.MovementAxes = getMovementValue();
					
					returnValue.Add(movementLinkage);
				}
			}
		}

		return returnValue;
	}

	public bool isShapeInSet( Shape applicant ) {
		bool result = false;
		
		if(shapesInSet.Contains(applicant))
		{
			result = true;
		}
		
		return result;
  }

	public bool isShapeInControlSet( Shape applicant ) {
		bool result = false;
		
		if(controlShapesInSet.Contains(applicant))
		{
			result = true;
		}
		
		return result;
  }
	
	public bool isShapeInTargetSet( Shape applicant ) {
		bool result = false;
		
		if(targetShapesInSet.Contains(applicant))
		{
			result = true;
		}
		
		return result;
  }
	
	/// <summary>
	/// ORs one bit per enabled flag, so moveX plus mirrorY yields MOVEMENT_X_NORMAL |
	/// MOVEMENT_Y_MIRROR; it runs again for every link created.
	/// </summary>
	int getMovementValue(){
		int returnValue = 0;

		if(moveX)
		{
			returnValue |= ShapeMovementLinkage.MOVEMENT_X_NORMAL;
		}
		
		if(moveY)
		{
			returnValue |= ShapeMovementLinkage.MOVEMENT_Y_NORMAL;
		}
		
		if(mirrorX)
		{
			returnValue |= ShapeMovementLinkage.MOVEMENT_X_MIRROR;
		}
		
		if(mirrorY)
		{
			returnValue |= ShapeMovementLinkage.MOVEMENT_Y_MIRROR;
		}

		if(moveXmoveY)
		{
			returnValue |= ShapeMovementLinkage.MOVEMENT_X_MOVES_Y;
		}

		if(moveYmoveX)
		{
			returnValue |= ShapeMovementLinkage.MOVEMENT_Y_MOVES_X;
		}

		if(moveXmirrorY)
		{
			returnValue |= ShapeMovementLinkage.MOVEMENT_X_MIRRORS_Y;
		}

		if(moveYmirrorX)
		{
			returnValue |= ShapeMovementLinkage.MOVEMENT_Y_MIRRORS_X;
		}

		// With no flag set, the error is logged once per link built, and 0 is still returned
		// rather than stopping.
		if(returnValue == 0)
		{
			Debug.LogError ("No movement options selected for linkage : " + gameObject.name);
		}

		return returnValue;	
	}

	void Awake () {
		Initialize ();
	}
	
	void OnDestroy() {
		Shutdown ();
	}

	private void Initialize() {
		
	}
	
	private void Shutdown() {

	}
}
