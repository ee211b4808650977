using UnityEngine;

public class GazeButtonOnlyClick : MonoBehaviour {

	public GameObject GazeReticle;

	public void GazeOff () {
		GazeReticle.SetActive (false);
	}
	
	public void GazeOn () {
		// The reticle comes back only when gaze input is on. A missing key reads as 0, which
		// leaves it off.
		if (PlayerPrefs.GetInt ("GazInput") == 1) {
			GazeReticle.SetActive (true);
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
