/*
 * Every frame, writes the total length of the MediaPlayerCtrl video on VideoManager into this
 * object's Text as mm:ss. The text is blank while the length reads zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class DurationVideo : MonoBehaviour {

	public GameObject VideoManager;
	private MediaPlayerCtrl Videoplayer;
	// Use this for initialization
	void Start () {
		Videoplayer = VideoManager.GetComponent<MediaPlayerCtrl> ();
	}
	
	// Update is called once per frame
	void Update () {
		
		float milliseconds = Videoplayer.GetDuration();
		System.TimeSpan t = System.TimeSpan.FromMilliseconds (milliseconds);
		// For example, 95,000 ms shows as 01:35. A length of one hour or more loses its hours,
		// because only Minutes and Seconds are used.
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
