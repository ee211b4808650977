/*
 * Every frame, writes the playback position of the MediaPlayerCtrl on VideoManager into this
 * object's Text as mm:ss. The text is blank while the position is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentDurationVideo : MonoBehaviour {

	public GameObject VideoManager;
	private MediaPlayerCtrl Videoplayer;
	// Use this for initialization
	void Start () {
		Videoplayer = VideoManager.GetComponent<MediaPlayerCtrl> ();
	}
	
	// Update is called once per frame
	void Update () {
		
		float milliseconds = Videoplayer.GetSeekPosition ();
		System.TimeSpan t = System.TimeSpan.FromMilliseconds (milliseconds);
		// Only Minutes and Seconds are printed, so hours drop out. For example, 3,725,000 ms is 1
		// h 2 min 5 s and shows as 02:05.
		string answer = string.Format ("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
		if (milliseconds != 0)
		{
			gameObject.GetComponent<Text>().text = answer;
		} else
		{
			gameObject.GetComponent<Text>().text = string.Empty;
		}

	}
}
