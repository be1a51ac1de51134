/*
 * Unless the file name is empty, plays the movie full screen on a black background, cancellable by
 * input, then after one frame end loads the follow-up scene.
 */
using UnityEngine;
using System.Collections;

public class AutoStartMovie : MonoBehaviour
{
	public string movieFileName;
	public string sceneToLoadAfterMovie;
	     
	void Awake()
	{
	}
	
	void Start()
	{
		StartCoroutine( "startMovie" );
	}
	
	void OnDestroy() {}
	
	private IEnumerator startMovie()
	{
		if( movieFileName != string.Empty )
			Handheld.PlayFullScreenMovie( movieFileName, Color.black, FullScreenMovieControlMode.CancelOnInput );
	
		yield return new WaitForEndOfFrame();
	
		CZLoadLevel.loadLevel( sceneToLoadAfterMovie, -1 );
	}
}
