using UnityEngine;

public class GoogleHeadRecenter : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The app button recenters this object to the current head rotation. The home button
		// resets it to identity.
		if (GvrControllerInput.AppButtonDown) {

			Quaternion rotation = GvrVRHelpers.GetHeadRotation();
			gameObject.GetComponent<Transform>().rotation = rotation;
		}

		if (GvrControllerInput.HomeButtonDown) {
			gameObject.GetComponent<Transform>().rotation = Quaternion.identity;
		}
	}
}
