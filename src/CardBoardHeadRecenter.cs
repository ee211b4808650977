/*
 * Turns the World object to match the current head rotation and hides the Infos panel. This
 * happens after a three-second countdown or on a click, whichever comes first. While the component
 * is enabled and no controller is connected, Reticle is hidden; it is shown again on disable. Menu
 * opens only if Player3D is inactive.
 */
using UnityEngine;

public class CardBoardHeadRecenter : MonoBehaviour {

	public GameObject Infos;
	public GameObject Menu;
	public GameObject World;
	public GameObject Player3D;
	public GameObject Reticle;
	private float timeLeft;

	void OnEnable()
	{
		if (GvrControllerInput.State != GvrConnectionState.Connected) {
			Reticle.SetActive (false);
		}

		// The countdown restarts on every enable. At 60 fps it drops below zero after about 180
		// frames. From then on, the block below runs again on every frame.
		timeLeft = 3.0f;
	}

	void OnDisable()
	{
		if (GvrControllerInput.State != GvrConnectionState.Connected) {
			Reticle.SetActive (true);
		}
	}

	// Use this for initialization
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
		timeLeft -= Time.deltaTime;
		if (timeLeft < 0)
		{

			Quaternion rotation = GvrVRHelpers.GetHeadRotation();
			World.GetComponent<Transform>().rotation = rotation;
			Infos.SetActive (false);

			if (Player3D.activeSelf == false)
			{
				Menu.SetActive (true);
			}
		}

		// Fire1 or a controller click does the same recenter at once, without waiting for the
		// timer.
		if (Input.GetButtonDown("Fire1") || GvrControllerInput.ClickButtonDown) { 

			Quaternion rotation = GvrVRHelpers.GetHeadRotation();
			World.GetComponent<Transform>().rotation = rotation;
			Infos.SetActive (false);

			if (Player3D.activeSelf == false)
			{
				Menu.SetActive (true);
			}
		}
	}
}
