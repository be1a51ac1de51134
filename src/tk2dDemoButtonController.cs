/*
 * Rotates the object around its own up axis each frame. SpinLeft, SpinRight and StopSpinning set
 * the speed to 4, -4 or 0 degrees per second.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/Demo/tk2dDemoButtonController")]
public class tk2dDemoButtonController : MonoBehaviour {
	private float spinSpeed = 0; 
	// Update is called once per frame
	void Update () {
		transform.Rotate (Vector3.up, spinSpeed * Time.deltaTime);
	}
	
	void SpinLeft()
	{
		spinSpeed = 4;
	}
	
	void SpinRight()
	{
		spinSpeed = -4;
	}
	
	void StopSpinning()
	{
		spinSpeed = 0;
	}
}
