/*
 * Fills the detail page for one video with a title, a description and a large image, and starts
 * playback through the shared VideoPlayerManager when LoadVideo runs. Unlike the list entry, each
 * enable resets the image to DefautImg and starts a fresh CheckBanner load, and each disable
 * destroys the loaded texture. The image is therefore reloaded on every visit, from the disk cache
 * when it is there. The loading indicator is shown on enable and hidden when the load succeeds or
 * fails.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;
using System.IO;

public class VideosInfosdetails : MonoBehaviour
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
    public Text Title;
    public Text Desc;
    public Texture2D DefautImg;

    public GameObject LoadingDetails;

    public void ReticleEnter()
    {
    }

    public void ReticleExit()
    {
    }

    public void LoadVideo()
    {
        VideoplayerCtrl.Load(VideoHLS);
        // Only the exact value mono picks the single sphere; anything else picks the side-by-side
        // pair.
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
        RawImage img = VideosThumb.GetComponent<RawImage>();
        RectTransform Imgpos = img.gameObject.GetComponent<RectTransform>();
        img.texture = DefautImg;
        // Zero offsets stretch the image rect to its parent's edges before SizeToParent fits the
        // texture.
        Imgpos.offsetMax = Vector2.zero;
        Imgpos.offsetMin = Vector2.zero;
        img.SizeToParent();
        Title.text = VideoTitle.ToUpper();
        Desc.text = VideoDesc;
        LoadingDetails.SetActive(true);
        // The load always starts, whatever BannerLoaded holds, since OnDisable dropped the
        // previous texture.
        StartCoroutine(CheckBanner());

    }

    void OnDisable()
    {
        // The image loaded on this visit is freed; the next enable loads it again.
        RawImage img = VideosThumb.GetComponent<RawImage>();
        // DefautImg is assigned again on every enable, so it is never destroyed.
        if (img.texture != DefautImg)
        {
            Destroy(img.texture);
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
        RawImage img = VideosThumb.GetComponent<RawImage>();
        // VideoImg1, not VideoBanner, supplies this page's image and its cache name.
        string iconName = VideoImg1.Replace("http://centerv3.norrator.com/fileupload/files/", string.Empty);
        string path = System.IO.Path.Combine(Application.persistentDataPath, iconName);
        // Only a path resolving inside the persistent folder touches the disk; other images are
        // decoded from memory on each visit.
        bool cacheable = IsInsideFolder(path, Application.persistentDataPath);
        FileInfo myfile = new FileInfo(path);
        if (cacheable && myfile.Exists)
        {
            byte[] byteTexture = System.IO.File.ReadAllBytes(path);
            Texture2D t = new Texture2D(2, 2);
            t.LoadImage(byteTexture);

            img.texture = t;
            RectTransform ImgPos = img.gameObject.GetComponent<RectTransform>();
            ImgPos.offsetMax = Vector2.zero;
            ImgPos.offsetMin = Vector2.zero;
            img.SizeToParent();

            LoadingDetails.SetActive(false);
            // The tint is set to fully transparent black before the image's UIFixedAnimation
            // plays.
            img.color = new Color(0f, 0f, 0f, 0f);
            img.gameObject.SetActive(true);
            img.gameObject.GetComponent<UIFixedAnimation>().Play();

            BannerLoaded = true;
        }
        else
        {
            WWW imageIcon = new WWW(VideoImg1);
            yield return imageIcon;
            var bytes = imageIcon.bytes;
            bool failed = !string.IsNullOrEmpty(imageIcon.error);
            imageIcon.Dispose();
            // A failed download is not cached; DefautImg stays and the next enable asks again.
            if (failed)
            {
                // The loading indicator is hidden on failure too, so the page does not stay in its
                // loading state.
                LoadingDetails.SetActive(false);
                CR_Running = false;
                yield break;
            }
            byte[] byteTexture;
            if (cacheable)
            {
                // Reading the file back makes the texture come from the cached copy. A name that
                // keeps folder parts gets its folders first.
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
            RectTransform ImgPos = img.gameObject.GetComponent<RectTransform>();

            ImgPos.offsetMax = Vector2.zero;
            ImgPos.offsetMin = Vector2.zero;
            img.SizeToParent();

            LoadingDetails.SetActive(false);
            img.color = new Color(0f, 0f, 0f, 0f);
            img.gameObject.SetActive(true);
            img.gameObject.GetComponent<UIFixedAnimation>().Play();

            BannerLoaded = true;
        }
        CR_Running = false;

    }

    /// <summary>
    /// Resolves both paths and checks an ordinal prefix against the root plus one separator: with
    /// root 'data', 'data/img.png' passes while 'data2/img.png' and 'data/../img.png' fail.
    /// </summary>
    private static bool IsInsideFolder(string path, string baseFolder)
    {
        string full = Path.GetFullPath(path);
        string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return full.StartsWith(root, StringComparison.Ordinal);
    }
}
