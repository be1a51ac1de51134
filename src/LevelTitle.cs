using UnityEngine;
using System.Collections;

public class LevelTitle : MonoBehaviour {
	//fade in, fade out, then start the camera motion and destroy

	public CameraZoom cameraZoom = null;
	public GUIStyle titleFont = null;
	public GUIStyle quoteFont = null;

	public float alphaTime = 1f; //time to fade in and out
	public float pauseTime = 1f; //time to stay visible

	void Awake() {
		if (cameraZoom != null && CameraZoom.IsZoomingEnabled) {
			//immediately set

			cameraZoom.SetStartPosition();
			StartCoroutine(AnimateText());
		}
		else {
			Destroy(this.gameObject);
		}
	}

	IEnumerator AnimateText() {
			Color temp = titleFont.normal.textColor;
			temp.a = 0f;
			titleFont.normal.textColor = temp;

			float timer = 0;
			
			while (titleFont.normal.textColor.a < 1f) {
				temp.a = Mathf.Lerp(0, 1f, timer / alphaTime);
				titleFont.normal.textColor = temp;
				quoteFont.normal.textColor = temp;
				timer += Time.deltaTime;
				yield return true;
			}
			
			//show a for some time;
			yield return new WaitForSeconds(pauseTime);

			timer = 0;
			
			while (titleFont.normal.textColor.a > 0f) {
				temp.a = Mathf.Lerp(1f, 0f, timer / alphaTime);
				titleFont.normal.textColor = temp;
				quoteFont.normal.textColor = temp;
				timer += Time.deltaTime;
				yield return true;
			}
			
			//start the game
			cameraZoom.StartZoomOut();
			Destroy(this.gameObject);		
	}

	void OnGUI() {
		float boxW = 100;
		float boxH = 35;

		float originX = Screen.width / 2 - boxW/2;
		float originY = Screen.height / 2 - boxH/2;
		
		GUI.Label(new Rect(originX, originY , boxW, boxH), titleFont.name, titleFont);
		GUI.Label(new Rect(originX, originY + boxH, boxW, boxH), quoteFont.name, quoteFont);
	}
}
