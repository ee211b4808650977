/*
 * Cycles through this object's children as backgrounds, keeping one active at a time, and stores
 * the current index in PlayerPrefs under Spherebackground. Start collects the children and turns
 * on the saved one. SwitchBacground hides all children and advances the index, wrapping to 0 after
 * the last.
 */
using System.Collections.Generic;
using UnityEngine;

public class SphereSwitcher : MonoBehaviour {

	public List<GameObject> Spherebackgrounds = new List<GameObject>();
	int LastActiveItem;
	int LastItem;
	int indexItem;
    
	// Use this for initialization
	void Start () {
        if (!PlayerPrefs.HasKey("Spherebackground")) {
            PlayerPrefs.SetInt("Spherebackground", 0);
        } else {
            indexItem = PlayerPrefs.GetInt("Spherebackground");
        }

        // Children are appended to whatever the list already holds, so the indices line up with
        // children only when the list starts empty.
        foreach (Transform child in transform) {
			Spherebackgrounds.Add(child.gameObject);
		}
		
		
		LastItem = Spherebackgrounds.Count;

        Spherebackgrounds[indexItem].SetActive(true);
    }

	public void SwitchBacground() {
		foreach (Transform child in transform) {
			child.gameObject.SetActive(false);
		}
		
		// For example, with three children LastItem is 3, so successive calls go 0, 1, 2, 0.
		if (indexItem == LastItem-1) {
			Spherebackgrounds[0].SetActive(true);
			indexItem = 0;
            PlayerPrefs.SetInt("Spherebackground", indexItem);
        } else {
			indexItem++;
			Spherebackgrounds[indexItem].SetActive(true);
			PlayerPrefs.SetInt("Spherebackground", indexItem);
        }
	}

	// Update is called once per frame
	void Update () {
		
	}
}
