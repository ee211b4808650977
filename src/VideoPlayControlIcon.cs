/*
 * Swaps a play or pause icon to match the MediaPlayerCtrl state found on VideoManager, polling
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoPlayControlIcon : MonoBehaviour
{
    public Image img;
    public Sprite play;
    public Sprite pause;

    public GameObject VideoManager;
    MediaPlayerCtrl Videoplayer;
    bool isplay;
    bool ispause;

    private void Start()
    {
        Videoplayer = VideoManager.GetComponent<MediaPlayerCtrl>();
    }
    // Update is called once per frame
    void Update()
    {
        string state = Videoplayer.GetCurrentState().ToString();
        if (state == "PLAYING")
        {
            // Both flags start false, so the first frame sets the icon; after that a new sprite,
            // cut from the whole texture with a bottom-left pivot, is made only when the state
            // changes.
            if (!isplay)
            {
                img.sprite = Sprite.Create(pause.texture, new Rect(0f, 0f, pause.texture.width, pause.texture.height), Vector2.zero);
                isplay = true;
                ispause = false;
            }
        }
        else
        {
            if (!ispause)
            {
                img.sprite = Sprite.Create(play.texture, new Rect(0f, 0f, play.texture.width, play.texture.height), Vector2.zero);
                isplay = false;
                ispause = true;
            }
        }
    }
}
