/*
 * Downloads the image at imageUrl when the component starts and sets it as the main texture of its
 * renderer's material.
 */
using UnityEngine;
using System.Collections;

public class DynamicImageLoader : MonoBehaviour
{
	[SerializeField]
	protected string imageUrl = string.Empty;
	
	// Use this for initialization
	IEnumerator Start ()
	{
		WWW www = new WWW(this.imageUrl);

        yield return www;

	    this.renderer.material.mainTexture = www.texture;
	}
}
