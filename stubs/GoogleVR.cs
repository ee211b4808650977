// Stand-in for the Google VR SDK: the Daydream controller's state and buttons (set by the host for
// one frame), the head rotation and the pointers that route UI events.
using UnityEngine;
using UnityEngine.XR;

public enum GvrConnectionState { Error, Disconnected, Scanning, Connecting, Connected }

public static class GvrControllerInput
{
    public static GvrConnectionState State = GvrConnectionState.Disconnected;
    public static bool ClickButtonDown;
    public static bool AppButtonDown;
    public static bool HomeButtonDown;
}

public static class GvrVRHelpers
{
    public static Quaternion GetHeadRotation() => InputTracking.GetLocalRotation(XRNode.CenterEye);
}

public abstract class GvrBasePointer : MonoBehaviour { }

public class GvrLaserPointer : GvrBasePointer { }

public class GvrReticlePointer : GvrBasePointer { }

public static class GvrPointerInputModule
{
    /// <summary>The pointer that UI events come from.</summary>
    public static GvrBasePointer Pointer;
}
