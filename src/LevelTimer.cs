using UnityEngine;

public class LevelTimer : MonoBehaviour {

	public int levelTimerSeconds = 60; //hard code for now

	private float startTime;
	private bool isTimerFinished = false;

	public System.EventHandler<System.EventArgs> OnTimerDone;
	
	void Awake () {
		startTime = Time.time;
	}

	void OnGUI() {
		float t = levelTimerSeconds - (Time.time - startTime); //this is a count down, positive t goes down and we break at t <= 0

		if (t > 0) {
			//seconds left in level, display the number
			int seconds = (int)t % 60;
			int minutes = (int)t / 60;
			string levelTimer = string.Format("{0:00}:{1:00}", minutes, seconds); 
			GUIStyle timeGUIStyle = new GUIStyle();
			timeGUIStyle.fontSize = 90;
			GUI.Label(new Rect(0, 0, 400, 400), levelTimer, timeGUIStyle);
		} else {
			//we are done, fire the timer done event once
			if (isTimerFinished == false) {
				if (OnTimerDone !=null) {
					OnTimerDone(this, null);
				}
				isTimerFinished = true;
			}
		}
	}
}
