/*
 * Switches the GVR pointer input module between controller pointing and gaze pointing. Start
 * mirrors the GazInput preference into a Toggle, creating the preference as 1 when it is missing.
 * LateUpdate watches the controller connection. When the state changes, it swaps the active UI and
 * pointer objects and gives GvrPointerInputModule the matching pointer. ReticleOn and ControllerOn
 * stop that switch from repeating every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GvrControllerDetection : MonoBehaviour {

	public GameObject reticlePointer;
	public GameObject controllerPointer;
	public GameObject gazeClick;
	public GameObject gazeUiBUtton;
	public GameObject MenuUiRecenter;
	public GameObject MenuUiGaze;

	bool ReticleOn;
	bool ControllerOn;
    int gazInput;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }
    // Use this for initialization
    void Start()
    {
        // On a first run, 1 is stored, so gaze input starts on and gazInput ends as 1.
        if (PlayerPrefs.HasKey("GazInput"))
        {
            gazInput = PlayerPrefs.GetInt("GazInput");
            if (gazInput == 1)
            {
                gazeUiBUtton.GetComponent<Toggle>().isOn = true;
            }
            else
            {
                gazeUiBUtton.GetComponent<Toggle>().isOn = false;
            }
        } else
        {
            PlayerPrefs.SetInt("GazInput", 1);
            gazeUiBUtton.GetComponent<Toggle>().isOn = true;

            PlayerPrefs.Save();
            gazInput = PlayerPrefs.GetInt("GazInput");
        }
    }

    void LateUpdate () {
		if (GvrControllerInput.State == GvrConnectionState.Connected) {
			// Both flags start false, so the very first LateUpdate always runs one of the two
			// branches.
			if (ControllerOn == false) {
				// Hide the reticle.
				MenuUiGaze.SetActive(false);
				MenuUiRecenter.SetActive(false);
				reticlePointer.SetActive(false);

				// Switch to controller pointer.
				ControllerOn = true;
				ReticleOn = false;

				// Set GvrPointerInputModule's pointer to use GvrLaserPointer.
				GvrLaserPointer controllerInputModule = controllerPointer.GetComponentInChildren<GvrLaserPointer>(true);
				if (controllerInputModule != null) {
					GvrPointerInputModule.Pointer = controllerInputModule;
				}
			}
		} else {
			if (ReticleOn == false) {
				// Show the reticle.
				MenuUiGaze.SetActive(true);
				MenuUiRecenter.SetActive(true);
				reticlePointer.SetActive(true);

				// Set GvrPointerInputModule's pointer to use GvrReticlePointer.
				GvrReticlePointer reticleInputModule = reticlePointer.GetComponent<GvrReticlePointer>();
				if (reticleInputModule != null) {
					GvrPointerInputModule.Pointer = reticleInputModule;
				}

				// Switch to reticle pointer.
				ReticleOn = true;
				ControllerOn = false;

				// gazInput is read only in Start, so this uses the preference as it was at that
				// time.
				if (gazInput == 1)
				{
					gazeClick.SetActive(true);
				}
			}
		}
	}
}
