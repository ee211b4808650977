/*
 * Shows the banner thumbnail for one video list entry, caching downloaded images under the
 * persistent data folder, and starts the entry's HLS stream when LoadVideo runs. The image loads
 * in the CheckBanner coroutine, started from OnEnable; visibility callbacks toggle enabled, so an
 * entry coming into view triggers the load. CR_Running keeps a second load from starting while one
 * is in flight, and BannerLoaded stops further loads after one succeeds.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;
using System.IO;

public class VideosInfos : MonoBehaviour
{
    public Transform CanvasMenu;
    public GameObject VideoPlayerManager;
    MediaPlayerCtrl VideoplayerCtrl;
    VideoControlDisplay ControlDisplay;

    public string VideoId;
    public string VideoTitle;
    public string VideoCatNumber;
    public string VideoCat;
    public string VideoDesc;
    public string VideoHLS;
    public string Video720P;
    public string Video1080P;
    public string VideoSource;
    public string VideoFormat;
    public string VideoBanner;
    public string VideoImg1;
    public bool BannerLoaded;
    bool CR_Running;

    public GameObject VideosThumb;
    public GameObject LogoBackground;

    public void ReticleEnter()
    {
    }

    public void ReticleExit()
    {
    }

    public void LoadVideo()
    {
        // VideoFormat mono picks the single sphere; any other value, empty included, picks the
        // side-by-side pair.
        VideoplayerCtrl.Load(VideoHLS);
        if (VideoFormat == "mono")
        {
            ControlDisplay.MONO3d();
        }
        else
        {
            ControlDisplay.SBS3d();
        }
        CanvasMenu.gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        VideoplayerCtrl = VideoPlayerManager.GetComponent<MediaPlayerCtrl>();
        ControlDisplay = VideoPlayerManager.GetComponent<VideoControlDisplay>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        if (!BannerLoaded && !CR_Running)
        {
            StartCoroutine(CheckBanner());
        }

        // An entry that has already loaded just replays its thumbnail animation when enabled
        // again.
        if (BannerLoaded)
        {
            RawImage img = VideosThumb.GetComponent<RawImage>();
            img.gameObject.GetComponent<UIFixedAnimation>().Play();
        }
    }

    void OnDisable()
    {
        // Deactivating the GameObject stops its coroutines, so an unfinished load clears the flag
        // here to let the next enable start one again.
        if (!BannerLoaded)
        {
            CR_Running = false;
        }
    }

    void OnBecameVisible()
    {
        enabled = true;
    }

    void OnBecameInvisible()
    {
        enabled = false;
    }

    IEnumerator CheckBanner()
    {
        CR_Running = true;
        if (!BannerLoaded)
        {
            RawImage img = VideosThumb.GetComponent<RawImage>();
            RawImage backcolor = GetComponent<RawImage>();
            RawImage LogoOff = LogoBackground.GetComponent<RawImage>();
            // Stripping a fixed URL prefix leaves a relative file name that may still contain
            // subfolders.
            string iconName = VideoBanner.Replace("http://centerv3.norrator.com/fileupload/files/", string.Empty);
            string path = System.IO.Path.Combine(Application.persistentDataPath, iconName);
            // Only a path that resolves inside the persistent folder is read from or written to
            // disk; otherwise the image is downloaded each time and used from memory.
            bool cacheable = IsInsideFolder(path, Application.persistentDataPath);
            FileInfo myfile = new FileInfo(path);
            if (cacheable && myfile.Exists)
            {
                byte[] byteTexture = System.IO.File.ReadAllBytes(path);
                // The 2x2 size is a placeholder; LoadImage resizes the texture to the decoded
                // image.
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(byteTexture);

                img.texture = t;
                img.SizeToParent();
                backcolor.color = new Color(0f, 0f, 0f, 255f);
                img.gameObject.SetActive(true);
                LogoOff.color = new Color(0f, 0f, 0f, 255f);
                img.gameObject.GetComponent<UIFixedAnimation>().Play();
                BannerLoaded = true;
            }
            else
            {
                WWW imageIcon = new WWW(VideoBanner);
                yield return imageIcon;
                var bytes = imageIcon.bytes;
                bool failed = !string.IsNullOrEmpty(imageIcon.error);
                imageIcon.Dispose();
                // A failed download is neither cached nor marked loaded, so the next enable asks again.
                if (failed)
                {
                    CR_Running = false;
                    yield break;
                }
                byte[] byteTexture;
                if (cacheable)
                {
                    // The bytes are read back from the file just written, so the texture comes
                    // from the cached copy. A name that keeps folder parts gets its folders first.
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
                    System.IO.File.WriteAllBytes(path, bytes);
                    byteTexture = System.IO.File.ReadAllBytes(path);
                }
                else
                {
                    byteTexture = bytes;
                }
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(byteTexture);
                img.texture = t;
                img.SizeToParent();
                backcolor.color = new Color(0f, 0f, 0f, 255f);
                img.gameObject.SetActive(true);
                LogoOff.color = new Color(0f, 0f, 0f, 255f);
                img.gameObject.GetComponent<UIFixedAnimation>().Play();
                BannerLoaded = true;
            }
        }
        CR_Running = false;

    }

    /// <summary>
    /// GetFullPath resolves segments such as '..', so '../x.png' lands outside and fails. Appending
    /// one separator to the trimmed root keeps a sibling like 'files2/x' from matching a root of
    /// 'files', and the folder itself does not count as inside.
    /// </summary>
    private static bool IsInsideFolder(string path, string baseFolder)
    {
        string full = Path.GetFullPath(path);
        string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return full.StartsWith(root, StringComparison.Ordinal);
    }
}
