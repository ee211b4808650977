/*
 * Makes one category tab the selected one. CatEnabler first hides every panel in CatList and every
 * underline in BottomLine and paints all labels white. It then colours CatName with TextColor and
 * shows EnableLine and EnableCat. Because the reset comes first, the chosen items may also be
 * members of those lists.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatButtonChooser : MonoBehaviour {

	public GameObject[] CatList;
	public GameObject EnableCat;
	public GameObject[] BottomLine;
	public GameObject EnableLine;
	public Text[] CatTextList;
	public Text CatName;
	public Color TextColor;

	public void CatEnabler()
	{
		foreach (GameObject go in CatList)
		{
			go.SetActive (false);
		}

		foreach (Text Texts in CatTextList)
		{
			Texts.color = Color.white;
		}

		foreach (GameObject go in BottomLine)
		{
			go.SetActive (false);
		}

		CatName.color = TextColor;

		EnableLine.SetActive (true);

		EnableCat.SetActive (true);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
