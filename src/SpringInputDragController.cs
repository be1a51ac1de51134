using UnityEngine;
using System.Collections;
using DaltaRa.Input;

public class SpringInputDragController : MonoBehaviour 
{
	[SerializeField]
	private float minDistance = 0.0f;                                                // Minimum distance to retain from the object in manual positioning, if 0, no limit is applied
	[SerializeField]
	private bool attachToCenterOfMass = false;                                       // Should the joint be attached to the Rigidbody's center of mass?
	[SerializeField]
	private Camera mainCamera = null;								                // a handle to the camera that should be used in this scene.
	private GameObject dragger = null;                                               // The object that will be used to affect the target object
	private SpringJoint springJoint = null;                                          // The joiny created between the dragger and the target obeject
	[SerializeField]
	private float spring = 50.0f;                                                    // The spring connecting the joint and the target object
	[SerializeField]
	private float damper = 5.0f;                                                     // Damping of the spring
	[SerializeField]
	private float drag = Mathf.Infinity;                                              // Additional linear drag applied to the object
	[SerializeField]
	private float angularDrag = Mathf.Infinity;                                       // Additional angular drag applied to the object
	[SerializeField]
	private float maxDistance = 0.2f;                                                // Maximum distance between the joint and the target object
	[SerializeField]
	private float breakForce = 5.0f;                                                 // force needed to break the joint.
	
	private void Start()
	{
	    if (!mainCamera)
        {
            mainCamera = Camera.main;
        }
	}
	
	public void StartDragging(IInputActor draggableItem, RaycastHit screenToActorRay) 
	{
		if(draggableItem.Draggable)
		{
		    if( draggableItem.RigidBody == null || draggableItem.RigidBody.isKinematic)
		    {
                return;                 
            }
			draggableItem.RigidBody.useGravity = true;
			if (!springJoint)
			{
				if (dragger) Destroy(dragger);
				dragger = new GameObject("Rigidbody dragger");
				springJoint = dragger.AddComponent<SpringJoint>();
				dragger.rigidbody.isKinematic = true;
			}

			springJoint.transform.position = screenToActorRay.point;   
	        if (attachToCenterOfMass)
            {
                springJoint.anchor = springJoint.transform.InverseTransformPoint(draggableItem.RigidBody.transform.position + transform.TransformDirection(draggableItem.RigidBody.centerOfMass));
            }
            else
            {
                springJoint.anchor = Vector3.zero;
            }
       
            springJoint.spring = spring;
            springJoint.damper = damper;
            springJoint.maxDistance = maxDistance;
            springJoint.minDistance = minDistance;
            springJoint.connectedBody = draggableItem.RigidBody;
            springJoint.breakForce = breakForce;
            
            StartCoroutine("DragObject", screenToActorRay.distance);            
		}  
	}
	
	public void StopDragging()
	{
        if (springJoint.connectedBody)
        {
            StopCoroutine("DragObject");
            springJoint.connectedBody.drag = oldDrag;
            springJoint.connectedBody.angularDrag = oldAngularDrag;
            springJoint.connectedBody = null;
        }
	}
	
	// The body's own drag values, given back when the drag ends.
	private float oldDrag;
	private float oldAngularDrag;

	protected virtual IEnumerator DragObject(float distance)
	{
        oldDrag = springJoint.connectedBody.drag;
        oldAngularDrag = springJoint.connectedBody.angularDrag;            
        springJoint.connectedBody.drag = float.IsInfinity(drag) ? oldDrag : drag;
        springJoint.connectedBody.angularDrag = float.IsInfinity(angularDrag) ? oldAngularDrag : angularDrag;
        while (UnityEngine.Input.GetMouseButton(0) && springJoint)
        {            
            var ray = mainCamera.ScreenPointToRay(UnityEngine.Input.mousePosition);	
            springJoint.transform.position = ray.GetPoint(distance);                
        	yield return null;
        }  
        if (springJoint && springJoint.connectedBody)
        {
            springJoint.connectedBody.drag = oldDrag;
            springJoint.connectedBody.angularDrag = oldAngularDrag;
            springJoint.connectedBody = null;
        }       
    }
}
