/*
 * Holds a material reference for other components to read.
 */
using UnityEngine;

public class ColorContainer : MonoBehaviour {
	
	public Material colorMaterial;
}
