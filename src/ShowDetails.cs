/*
 * Copies every video field from this card's VideosInfos onto the VideosInfosdetails of
 * DetailsCard, then activates DetailsCard. One shared details panel therefore shows whichever card
 * last called ShowDetailCard.
 */
using UnityEngine;

public class ShowDetails : MonoBehaviour {

	public GameObject DetailsCard;

	// Use this for initialization
	void Start () {
		
	}

	public void ShowDetailCard ()
	{
		VideosInfosdetails VideoStat = DetailsCard.GetComponent<VideosInfosdetails>();
		VideosInfos VideoParse = GetComponent<VideosInfos> ();
		VideoStat.VideoId = VideoParse.VideoId;
		VideoStat.VideoTitle = VideoParse.VideoTitle;
		VideoStat.VideoCatNumber = VideoParse.VideoCatNumber;
		VideoStat.VideoCat = VideoParse.VideoCat;
		VideoStat.VideoDesc = VideoParse.VideoDesc;
		VideoStat.VideoFormat = VideoParse.VideoFormat;
		VideoStat.Video1080P = VideoParse.Video1080P;
		VideoStat.Video720P = VideoParse.Video720P;
		VideoStat.VideoHLS = VideoParse.VideoHLS;
		VideoStat.VideoSource = VideoParse.VideoSource;
		VideoStat.VideoBanner = VideoParse.VideoBanner;
		VideoStat.VideoImg1 = VideoParse.VideoImg1;

		// Activation comes after the copy, so code on DetailsCard that runs on enable already sees
		// this card's values.
		VideoStat.gameObject.SetActive (true);
	}

	// Update is called once per frame
	void Update () {
		
	}
}
