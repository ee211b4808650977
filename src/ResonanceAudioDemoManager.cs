using UnityEngine;

public class ResonanceAudioDemoManager : MonoBehaviour {
  public Camera mainCamera;
  public ResonanceAudioDemoCubeController cube;

  void Start() {
    // Stops the screen dimming while input comes only from gaze.
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
  }

  void Update() {
    if (Input.GetKeyDown(KeyCode.Escape)) {
      Application.Quit();
    }

    // Raycast to check if the gaze point is directly on the cube.
    Ray ray = mainCamera.ViewportPointToRay(Vector2.one * 0.5f);
    RaycastHit hit;
    // The ray goes through the viewport centre and counts only if the first hit is the cube's own
    // transform.
    bool lookingAtCube = Physics.Raycast(ray, out hit)
        && hit.transform == cube.transform;
    cube.SetGazedAt(lookingAtCube);

    // Check for a mouse click or a double tap, and teleport
    // the cube if that is the case.
    if (lookingAtCube) {
      // Mouse clicks count only with no touches; touches need a second tap in its Began phase, so
      // each double tap fires once.
      if ((Input.touchCount == 0 && Input.GetMouseButtonDown(0))
          || (Input.touchCount > 0 && Input.GetTouch(0).tapCount > 1
              && Input.GetTouch(0).phase == TouchPhase.Began)) {
        cube.TeleportRandomly();
      }
    }
  }
}
