using UnityEngine;
using UnityEngine.XR;

public class DisableStereoRendering : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Turns off XR rendering, then fixes the camera aspect, which would otherwise keep the
		// stereo value.
		XRSettings.enabled = false;
		Camera.main.ResetAspect();
	}
	
	// Update is called once per frame
	void Update () {
        Camera camMain = Camera.main;
        

        // Keeps the mono camera following head orientation by hand, because XR no longer drives
        // it.
        camMain.GetComponent<Transform>().localRotation = InputTracking.GetLocalRotation(XRNode.CenterEye);
        
    }
}
