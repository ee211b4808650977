/*
 * Lines a second camera rig and a video controller object up with the main camera every time this
 * component is enabled. OnEnable calls ViewControlVideo. That method copies the pose of the main
 * camera's parent onto PlayerCamera's parent, then moves VideoController to the main camera's own
 * world position and rotation.
 */
using UnityEngine;
using UnityEngine.XR;

public class CanvasCenterCamera : MonoBehaviour
{
    [SerializeField]
    private GameObject VideoController;

    [SerializeField]
    private Camera PlayerCamera;
    public GameObject VideoManager;

    
    #region UnityCallbacks


    private void OnEnable()
    {
        ViewControlVideo();
    }
    #endregion

    #region CustomMethods
    /// <summary>
    /// Put the Video canvas in front for the main camera
    /// </summary>
    public void ViewControlVideo()
    {
        Camera camMain = Camera.main;
        Vector3 camMainPos = camMain.transform.position;
        Transform parentMainCam = camMain.transform.parent;
        Transform parentVideoCam = PlayerCamera.transform.parent;
        // Both cameras must have a parent transform. It is the parent rig that gets moved, not
        // PlayerCamera itself, so the camera keeps its local offset inside the rig.
        parentVideoCam.position = parentMainCam.position;
        parentVideoCam.rotation = parentMainCam.rotation;

        // The Euler round trip gives back the same orientation as camMain.transform.rotation.
        Vector3 camMainRot = camMain.transform.rotation.eulerAngles;
        Quaternion RotCamMain = Quaternion.Euler(camMainRot);

        VideoController.transform.position = camMainPos;
        VideoController.transform.rotation = RotCamMain;
    }


    #endregion



}
