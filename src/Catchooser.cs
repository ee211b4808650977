/*
 * Filters the video cards under Content. Only children that carry VideosInfos are shown or hidden.
 * SelectLatest keeps the first twelve in hierarchy order. SelectCat keeps the cards whose
 * VideoCatNumber equals CatId.
 */
using UnityEngine;

public class Catchooser : MonoBehaviour {

	public string CatId;
	public GameObject Content;
	private GameObject ContentList;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SelectLatest()
	{
		int item = 0;
		// Passing true includes inactive children, so cards hidden by an earlier filter can be
		// shown again.
		Transform[] allChildren = Content.GetComponentsInChildren<Transform>(true);
		foreach (Transform child in allChildren) {
			if (child.gameObject.GetComponent<VideosInfos> () != null)
			{
				// item counts only cards, not other children. With 20 cards, cards 0 to 11 are
				// shown and 12 to 19 are hidden.
				if (item < 12)
				{
					child.gameObject.SetActive (true);
				} else
				{
					child.gameObject.SetActive (false);
				}
				item++;
			}
		}
	}

	public void SelectCat()
	{
		Transform[] allChildren = Content.GetComponentsInChildren<Transform>(true);
		foreach (Transform child in allChildren) {
			if (child.gameObject.GetComponent<VideosInfos> () != null)
			{
				if (child.gameObject.GetComponent<VideosInfos> ().VideoCatNumber == CatId)
				{
					child.gameObject.SetActive (true);
				} else
				{
					child.gameObject.SetActive (false);
				}
			}
		}
	}
}
