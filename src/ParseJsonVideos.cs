/*
 * Downloads a JSON video catalog. For each entry it fills the VideosInfos on the PageItem template
 * and clones that template into list panels. The first 32 entries also get a copy under Latest,
 * and every entry gets a copy under the panel for its category string "1" to "6". Each panel
 * places cards in a repeating four-slot grid using its own position counter. Once the last entry
 * is placed, Loading is hidden and Menu and StartCat are shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ParseJsonVideos : MonoBehaviour {

	private string json;
	public Transform Pool;
	public Transform Latest;
	/// <summary>
	/// Grid slot for the next Latest card; cycles 0 to 3.
	/// </summary>
	int itemLatest;
	public Transform Animation;
	/// <summary>
	/// The itemX fields only count the cards placed per category. The itemPosX fields pick each
	/// category's grid slot, in the same 0 to 3 cycle as itemLatest.
	/// </summary>
	int itemAnimation;
	int itemPosAnimation;
	public Transform Doc;
	int itemDoc;
	int itemPosDoc;
	public Transform Music;
	int itemMusic;
	int itemPosMusic;
	public Transform Action;
	int itemAction;
	int itemPosAction;
	public Transform Relax;
	int itemRelax;
	int itemPosRelax;
	public Transform Travel;
	int itemTravel;
	int itemPosTravel;
	public GameObject PageItem;
	public Text Title;
	/// <summary>
	/// Index of the entry being processed. It sets the Latest limit and detects the last entry.
	/// </summary>
	int item;
	int itempos;
	public GameObject Loading;
	public GameObject Menu;
	public GameObject StartCat;
	// Use this for initialization
	void Start () {
		StartCoroutine (CheckVideo ());
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Coroutine that fetches, parses and builds every card. On failure it starts a fresh copy of
	/// itself instead of looping.
	/// </summary>
	IEnumerator CheckVideo()
	{
		var product_get = new WWW("http://catalog.example/json-android-unity.json");
		// Waits until the request finishes. The text is then parsed as a single object holding a
		// "video" array. A failed download or an empty body leaves Loading shown and is tried again
		// after five seconds.
		yield return product_get;
		json = product_get.text;
		VideoData data = string.IsNullOrEmpty(product_get.error) ? JsonUtility.FromJson<VideoData>(json) : null;
		if (data == null)
		{
			yield return new WaitForSeconds(5f);
			// Nothing has been built yet, so the retry starts with every counter unchanged.
			StartCoroutine(CheckVideo());
			yield break;
		}
		// If the list is empty, the loop body never runs and Loading stays shown.
		int itemCount = data.video.Count;
		foreach (videoObject videoData in data.video)
        {
			// The template itself is overwritten on each pass, so each Instantiate below copies
			// this entry's values. Afterward the template keeps the last entry's data.
			VideosInfos VideoStat = PageItem.GetComponent<VideosInfos>();
			VideoStat.VideoId = videoData.item_id;
			VideoStat.VideoTitle = videoData.item_title;
			VideoStat.VideoCatNumber = videoData.item_category;
			VideoStat.VideoCat = videoData.item_cat_name;
			VideoStat.VideoDesc = videoData.item_description;
			VideoStat.VideoFormat = videoData.item_video_type;
			VideoStat.Video1080P = videoData.item_video_1080p;
			VideoStat.Video720P = videoData.item_video_720p;
			VideoStat.VideoHLS = videoData.item_video_hls;
			VideoStat.VideoSource = videoData.item_video_source;
			VideoStat.VideoBanner = videoData.item_banner;
			VideoStat.VideoImg1 = videoData.item_img1;
			
			// Title ends up showing the last entry's title.
			Title.text = videoData.item_title;

			// item is the entry index, so entries 0 to 31 reach Latest, in catalog order.
			if (item < 32)
			{
				// The clone is created under Pool and set up there. SetParent with false then
				// keeps the localPosition assigned here, now relative to Latest.
				GameObject NewPage = Instantiate (PageItem, Pool.transform);
				NewPage.name = VideoStat.VideoTitle;
				
				
				// The four slots are two columns (x 169 and 532) by two rows (y -110 and -309).
				// The counter wraps, so Latest entries 0 and 4 both get (169, -110).
				if (itemLatest == 0) {
					NewPage.GetComponent<RectTransform> ().localPosition = new Vector3(169, -110, 0);
				}
				if (itemLatest == 1) {
					NewPage.GetComponent<RectTransform> ().localPosition = new Vector3(532, -110, 0);
				}
				if (itemLatest == 2) {
					NewPage.GetComponent<RectTransform> ().localPosition = new Vector3(169, -309, 0);
				}
				if (itemLatest == 3) {
					NewPage.GetComponent<RectTransform> ().localPosition = new Vector3(532, -309, 0);
				}
				itemLatest++;
				if (itemLatest == 4) {
					itemLatest = 0;
				}
				NewPage.transform.SetParent (Latest, false);
			}
			
			// A second clone is made for every entry. If the category is not "1" to "6", this
			// clone stays under Pool.
			GameObject NewPageCat = Instantiate (PageItem, Pool.transform);
			NewPageCat.name = VideoStat.VideoTitle;
			// Categories are compared as exact strings, so a value such as "01" or " 1" matches no
			// panel.
			if (VideoStat.VideoCatNumber == "1")
			{
				if (itemPosAnimation == 0)
				{
					NewPageCat.GetComponent<RectTransform> ().localPosition = new Vector3(169, -110, 0);
				}
					
				if (itemPosAnimation == 1)
				{
					NewPageCat.GetComponent<RectTransform> ().localPosition = new Vector3(532, -110, 0);
				}
					
				if (itemPosAnimation == 2)
				{
					NewPageCat.GetComponent<RectTransform> ().localPosition = new Vector3(169, -309, 0);
				}
					
				if (itemPosAnimation == 3)
				{
					NewPageCat.GetComponent<RectTransform> ().localPosition = new Vector3(532, -309, 0);
				}
					
				itemPosAnimation++;
				if (itemPosAnimation == 4)
				{
					itemPosAnimation = 0;
				}
				
				NewPageCat.transform.SetParent (Animation, false);

				itemAnimation++;
			}
			
			if (VideoStat.VideoCatNumber == "2")
			{
				if (itemPosDoc == 0)
				{
					NewPageCat.GetComponent<RectTransform> ().localPosition = new Vector3(169, -110, 0);
				}
					
				if (itemPosDoc == 1)
				{
					NewPageCat.GetComponent<RectTransform> ().localPosition = new Vector3(532, -110, 0);
				}
					
				if (itemPosDoc == 2)
				{
					NewPageCat.GetComponent<RectTransform> ().localPosition = new Vector3(169, -309, 0);
				}
					
				if (itemPosDoc == 3)
				{
					NewPageCat.GetComponent<RectTransform> ().localPosition = new Vector3(532, -309, 0);
				}
					
				itemPosDoc++;
				if (itemPosDoc == 4)
				{
					itemPosDoc = 0;
				}
				
				NewPageCat.transform.SetParent (Doc, false);

				itemDoc++;
			}
			
			if (VideoStat.VideoCatNumber == "3")
			{
				if (itemPosMusic == 0)
				{
					NewPageCat.GetComponent<RectTransform>().localPosition = new Vector3(169, -110, 0);
				}
					
				if (itemPosMusic == 1)
				{
					NewPageCat.GetComponent<RectTransform>().localPosition = new Vector3(532, -110, 0);
				}
					
				if (itemPosMusic == 2)
				{
					NewPageCat.GetComponent<RectTransform>().localPosition = new Vector3(169, -309, 0);
				}
					
				if (itemPosMusic == 3)
				{
					NewPageCat.GetComponent<RectTransform>().localPosition = new Vector3(532, -309, 0);
				}
					
				itemPosMusic++;
				if (itemPosMusic == 4)
				{
					itemPosMusic = 0;
				}
				
				NewPageCat.transform.SetParent (Music, false);
				
				itemMusic++;
			}
			
			if (VideoStat.VideoCatNumber == "4")
			{
				if (itemPosAction == 0)
				{
					NewPageCat.GetComponent<RectTransform>().localPosition = new Vector3(169, -110, 0);
				}
					
				if (itemPosAction == 1)
				{
					NewPageCat.GetComponent<RectTransform>().localPosition = new Vector3(532, -110, 0);
				}
					
				if (itemPosAction == 2)
				{
					NewPageCat.GetComponent<RectTransform>().localPosition = new Vector3(169, -309, 0);
				}
					
				if (itemPosAction == 3)
				{
					NewPageCat.GetComponent<RectTransform>().localPosition = new Vector3(532, -309, 0);
				}
					
				itemPosAction++;
				if (itemPosAction == 4)
				{
					itemPosAction = 0;
				}
				NewPageCat.transform.SetParent (Action, false);
				
				itemAction++;
			}
			
			if (VideoStat.VideoCatNumber == "5")
			{
				if (itemPosRelax == 0)
				{
					NewPageCat.GetComponent<RectTransform>().localPosition = new Vector3(169, -110, 0);
				}
					
				if (itemPosRelax == 1)
				{
					NewPageCat.GetComponent<RectTransform>().localPosition = new Vector3(532, -110, 0);
				}
					
				if (itemPosRelax == 2)
				{
					NewPageCat.GetComponent<RectTransform>().localPosition = new Vector3(169, -309, 0);
				}
					
				if (itemPosRelax == 3)
				{
					NewPageCat.GetComponent<RectTransform>().localPosition = new Vector3(532, -309, 0);
				}
					
				itemPosRelax++;
				if (itemPosRelax == 4)
				{
					itemPosRelax = 0;
				}
				
				NewPageCat.transform.SetParent (Relax, false);
				
				itemRelax++;
			}
			
			if (VideoStat.VideoCatNumber == "6")
			{
				if (itemPosTravel == 0)
				{
					NewPageCat.GetComponent<RectTransform>().localPosition = new Vector3(169, -110, 0);
				}
					
				if (itemPosTravel == 1)
				{
					NewPageCat.GetComponent<RectTransform>().localPosition = new Vector3(532, -110, 0);
				}
					
				if (itemPosTravel == 2)
				{
					NewPageCat.GetComponent<RectTransform>().localPosition = new Vector3(169, -309, 0);
				}

				if (itemPosTravel == 3)
				{
					NewPageCat.GetComponent<RectTransform>().localPosition = new Vector3(532, -309, 0);
				}

				itemPosTravel++;
				if (itemPosTravel == 4)
				{
					itemPosTravel = 0;
				}
				
				NewPageCat.transform.SetParent (Travel, false);
				
				itemTravel++;
			}
			// Incremented after placement, so item equals itemCount exactly once, on the last
			// entry.
			item++;

			// For example, with 10 entries this runs once, after the tenth.
			if (item == itemCount)
			{
				Loading.SetActive (false);
				Menu.SetActive (true);
				StartCat.SetActive (true);
			}
		}
	}
	/// <summary>
	/// The shape JsonUtility maps the body onto. Field names must match the JSON keys exactly.
	/// </summary>
	[System.Serializable]
	public class VideoData
	{
		public List<videoObject> video;
	}
	
	[System.Serializable]
	public struct videoObject
	{
		public string item_id;
		public string item_type;
		public string item_title;
		public string item_icon;
		public string item_video_type;
		public string item_video_source;
		public string item_video_hls;
		public string item_video_720p;
		public string item_video_1080p;
		public string item_cat_name;
		public string item_category;
		public string item_description;
		public string item_banner;
		public string item_img1;
	}
}
