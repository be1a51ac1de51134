/*
 * Gives a hollow shape piece four thin box-collider walls, built once in Start after the base
 * Shape setup, that bound it on top, bottom, left and right and run 10 units along z. The walls
 * hang under a child named WallsParent, which generateWalls needs and RemoveWalls destroys whole,
 * taking every wall with it.
 */
using UnityEngine;

using Belvono.Utilities.Extensions;
using DaltaRa.Unity.Ext;

public class HollowShape : Shape {
	
	// Awake function from Unity's MonoBehavior
	public override void Awake() {
		base.Awake();
	}

	// Use this for initialization
	public override void Start (){
		base.Start();
        generateWalls();
	}

    public void RemoveWalls() {
        debugHollowShape("removing walls");
        // Expects a child named WallsParent; without one, .gameObject is read from a null result.
        GameObject walls = transform.FindChild("WallsParent").gameObject;
        Destroy(walls);
    }

    private void generateWalls() {
        debugHollowShape("generating walls");
        GameObject wallsParent = transform.FindChild("WallsParent").gameObject;
        float thickness = 0.01f;
        float dimensionOfLayer = 0.5f;
        float length = 10.0f;

        // Moves the walls inward by their thickness: 0.5 - 0.01 = 0.49, so a unit box scaled to
        // 0.01 centered at ±0.49 spans 0.485 to 0.495, inside a half-size of 0.5.
        dimensionOfLayer -= thickness;

        Vector3 topPosition = new Vector3(0, dimensionOfLayer, 0);
        // Top and bottom walls are one unit wide in x and thin in y; the side walls swap x and y.
        Vector3 topScale = new Vector3(1, thickness, length);
        Vector3 botPosition = new Vector3(0, -dimensionOfLayer, 0);
        Vector3 botScale = new Vector3(1, thickness, length);
        Vector3 leftPosition = new Vector3(-dimensionOfLayer, 0, 0);
        Vector3 leftScale = new Vector3(thickness, 1, length);
        Vector3 rightPosition = new Vector3(dimensionOfLayer, 0, 0);
        Vector3 rightScale = new Vector3(thickness, 1, length);

        //Top wall
        GameObject topWall = new GameObject();
        topWall.name = "TopWall";
        topWall.AddComponent("BoxCollider");
        BoxCollider topCollider = topWall.GetComponent<BoxCollider>();
        // Set in world space while the new wall has no parent, so it is measured from the world
        // origin.
        topCollider.transform.position = topPosition;
        topCollider.transform.localScale = topScale;
        topWall.SetParent(wallsParent, true, true);

        //Bot wall
        GameObject botWall = new GameObject();
        botWall.name = "BotWall";
        botWall.AddComponent("BoxCollider");
        BoxCollider botCollider = botWall.GetComponent<BoxCollider>();
        botCollider.transform.position = botPosition;
        botCollider.transform.localScale = botScale;
        botWall.SetParent(wallsParent, true, true);

        //left wall
        GameObject leftWall = new GameObject();
        leftWall.name = "LeftWall";
        leftWall.AddComponent("BoxCollider");
        BoxCollider leftCollider = leftWall.GetComponent<BoxCollider>();
        leftCollider.transform.position = leftPosition;
        leftCollider.transform.localScale = leftScale;
        leftWall.SetParent(wallsParent, true, true);

        //right wall
        GameObject rightWall = new GameObject();
        rightWall.name = "RightWall";
        rightWall.AddComponent("BoxCollider");
        BoxCollider rightCollider = rightWall.GetComponent<BoxCollider>();
        rightCollider.transform.position = rightPosition;
        rightCollider.transform.localScale = rightScale;
        rightWall.SetParent(wallsParent, true, true);
	}

    /// <summary>
    /// Its body is empty, so the messages passed to it have no effect.
    /// </summary>
    private void debugHollowShape(string message) {
    }
}
