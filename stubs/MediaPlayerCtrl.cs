// Stand-in for the video-player plug-in MediaPlayerCtrl: it plays an HLS stream by its playlist alone.
// Load reads the playlist over HTTP and takes the duration from its #EXTINF entries; no picture is decoded.
using System.Globalization;
using System.Linq;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }

    MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
    float position;
    float duration;

    /// <summary>READY with the playlist's duration, which plays from the next frame; ERROR when it has no entry.</summary>
    public void Load(string url)
    {
        position = 0;
        duration = 1000 * new WWW(url).text.Split('\n')
            .Where(l => l.StartsWith("#EXTINF:"))
            .Sum(l => float.Parse(l.Substring(8).Split(',')[0], CultureInfo.InvariantCulture));
        state = duration > 0 ? MEDIAPLAYER_STATE.READY : MEDIAPLAYER_STATE.ERROR;
    }

    void Update()
    {
        if (state == MEDIAPLAYER_STATE.READY)
        {
            state = MEDIAPLAYER_STATE.PLAYING;
        }
        else if (state == MEDIAPLAYER_STATE.PLAYING)
        {
            position = Mathf.Clamp(position + Time.deltaTime * 1000, 0, duration);
            if (position >= duration) state = MEDIAPLAYER_STATE.END;
        }
    }

    public void Play()
    {
        if (duration > 0) state = MEDIAPLAYER_STATE.PLAYING;
    }

    public void Pause()
    {
        if (state == MEDIAPLAYER_STATE.PLAYING) state = MEDIAPLAYER_STATE.PAUSED;
    }

    public MEDIAPLAYER_STATE GetCurrentState() => state;
    public int GetSeekPosition() => (int)position;
    public int GetDuration() => (int)duration;
    public float GetSeekBarValue() => duration > 0 ? position / duration : 0;

    public void DeleteVideoTexture() { }

    public void UnLoad()
    {
        state = MEDIAPLAYER_STATE.NOT_READY;
        position = duration = 0;
    }
}
