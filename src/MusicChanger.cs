/*
 * On Start, passes the assigned clip and BPM to MusicController; with no clip, the music is left
 * unchanged.
 */
using UnityEngine;

public class MusicChanger : MonoBehaviour {
	public AudioClip newMusic;
    public float BPM = 85F;
	// Use this for initialization
	void Start () {
        if(newMusic != null)
        {
		    MusicController.Instance.ChangeMusic(newMusic, BPM);
        }
	}
}
