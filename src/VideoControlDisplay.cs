/*
 * Drives the control panel shown over a playing video by polling MediaPlayerCtrl's state and seek
 * value each frame. It switches between a loading panel, the control panel and a gaze control, and
 * returns to the menu when playback ends or fails. Without a connected GVR controller, a reticle
 * and a raycast from the main camera stand in for pointing. ViewControlVideo re-centres the panel
 * in front of the viewer, and MONO3d and SBS3d pick the sphere layout that LoadVideo on the video
 * info components asks for.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class VideoControlDisplay : MonoBehaviour
{
    public GameObject VideoController;
    public Camera PlayerCamera;
    public GameObject ControlPlayer;
    public GameObject GazeControl;
    public GameObject gazeInfos;
    public GameObject Loading;
    public Transform CanvasMenu;
    public GameObject player3d;
    public GameObject SphereMenu;
    public GameObject DetailPage;

    [Space]
    public GameObject reticle;
    //Controller
    public GameObject Controller;

    [Space]
    public GameObject Sphere;
    public GameObject SphereLeft;
    public GameObject SphereRight;

    private MediaPlayerCtrl Videoplayer;

    void Start()
    {
        Videoplayer = gameObject.GetComponent<MediaPlayerCtrl>();
        ViewControlVideo();
    }

    public void PlayPause()
    {
        // The state is compared by its enum name, so only PLAYING pauses; any other state calls
        // Play.
        string state = Videoplayer.GetCurrentState().ToString();
        if (state == "PLAYING")
        {
            Videoplayer.Pause();
        }
        else
        {
            Videoplayer.Play();
        }
    }

    public void ClosePlayerControl()
    {
        ControlPlayer.SetActive(false);
        // With a controller connected the reticle is left as it is; only the gaze reticle is
        // hidden along with the panel.
        if (GvrControllerInput.State != GvrConnectionState.Connected)
        {
            reticle.SetActive(false);
        }
    }

    public void GoBack()
    {
        // The video texture is freed and the media unloaded before the menu returns; LateUpdate
        // also calls this on END or ERROR.
        Videoplayer.DeleteVideoTexture();
        Videoplayer.UnLoad();

        player3d.SetActive(false);
        SphereMenu.SetActive(true);
        CanvasMenu.gameObject.SetActive(true);
        DetailPage.SetActive(false);
        if (GvrControllerInput.State != GvrConnectionState.Connected)
        {
            reticle.SetActive(true);
        }

    }

    public void MONO3d()
    {
        Sphere.SetActive(true);
        SphereLeft.SetActive(false);
        SphereRight.SetActive(false);

    }

    public void SBS3d()
    {
        Sphere.SetActive(false);
        SphereLeft.SetActive(true);
        SphereRight.SetActive(true);

    }

    void LateUpdate()
    {
        // Fire1 opens the panel only when neither it nor the loading panel is showing, and
        // re-aligns it first so it appears where the viewer looks.
        if (Input.GetButtonDown("Fire1") && !ControlPlayer.activeSelf && !Loading.activeSelf)
        {
            ViewControlVideo();
            VideoController.SetActive(true);
            ControlPlayer.SetActive(true);
            if (GvrControllerInput.State != GvrConnectionState.Connected)
            {
                reticle.SetActive(true);
            }
        }
        if (GvrControllerInput.ClickButtonDown && !ControlPlayer.activeSelf && !Loading.activeSelf)
        {
            ViewControlVideo();
            VideoController.SetActive(true);
            ControlPlayer.SetActive(true);
        }
        string state = Videoplayer.GetCurrentState().ToString();
        float seekValue = Videoplayer.GetSeekBarValue();
        if (state == "PLAYING" && seekValue > 0 && ControlPlayer.activeSelf)
        {
            // ViewControlVideo put VideoController at the camera position, so this measures how
            // far the camera has moved since then; with a controller, more than 0.07 units closes
            // the panel.
            float length = Vector3.Distance(Camera.main.transform.position, VideoController.transform.position);
            if (GvrControllerInput.State != GvrConnectionState.Connected)
            {
                RaycastHit hit;
                // Without a controller, the panel stays open while the gaze ray hits any collider
                // and closes when it hits nothing.
                if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, Mathf.Infinity))
                {
                    reticle.SetActive(true);
                }
                else
                {
                    ClosePlayerControl();
                }
            }
            else
            {
                if (length > 0.07f && ControlPlayer.activeSelf)
                {
                    ControlPlayer.SetActive(false);
                }
            }
        }
        if (GazeControl.activeSelf && GvrControllerInput.State != GvrConnectionState.Connected)
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, Mathf.Infinity))
            {
                reticle.SetActive(true);
            }
            else
            {
                reticle.SetActive(false);
            }
        }
        else
        {
            // This branch also runs when a controller is connected, so gaze control switches off
            // as soon as one connects.
            GazeControl.SetActive(false);
        }

        // A seek value of exactly zero counts as still loading: the loading panel shows and
        // controls hide, which also blocks the Fire1 and click checks above.
        if (seekValue == 0f)
        {
            VideoController.SetActive(true);
            if (GvrControllerInput.State != GvrConnectionState.Connected)
            {
                reticle.SetActive(false);
            }
            ViewControlVideo();
            GazeControl.SetActive(false);
            Loading.SetActive(true);
            ControlPlayer.SetActive(false);
        }
        else
        {
            Loading.SetActive(false);
            // Gaze control returns only when the GazInput preference is 1, the gaze info panel is
            // hidden and no controller is connected.
            if (PlayerPrefs.GetInt("GazInput") == 1 && !gazeInfos.activeSelf)
            {
                if (GvrControllerInput.State != GvrConnectionState.Connected)
                {
                    GazeControl.SetActive(true);
                }
            }
        }
        if (state == "END" || state == "ERROR")
        {
            GoBack();
        }
    }

    public void ViewControlVideo()
    {
        Camera camMain = Camera.main;
        var pos = camMain.transform.position;
        var parentMainCam = camMain.transform.parent;
        var parentVideoCam = PlayerCamera.transform.parent;
        parentVideoCam.position = parentMainCam.position;
        parentVideoCam.rotation = parentMainCam.rotation;

        // Only roll is dropped: a camera at Euler (10, 90, 5) gives a panel rotation of (10, 90,
        // 0), so it faces the viewer but stays level.
        var camrotation = camMain.transform.rotation.eulerAngles;
        camrotation.z = 0f;
        var rotation = Quaternion.Euler(camrotation);
        VideoController.transform.position = pos;
        VideoController.transform.rotation = rotation;
    }
}
