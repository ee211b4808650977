using UnityEngine;
using UnityEngine.UI;

public class FitMe : MonoBehaviour {

	void OnEnable()
	{
		RawImage Image = GetComponent<RawImage> ();
		// A margin of 0 makes the image fill its parent on each enable.
		Image.SizeToParent(0f);
	}

	// Update is called once per frame
	void Update () {
		
	}
}
