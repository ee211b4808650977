using UnityEngine;

public class MenuEffectLoader : MonoBehaviour {

	void OnEnable () {
       // Restarts the entry animation each time the menu is enabled.
       GetComponent<UIFixedAnimation>().Play();
    }

	// Update is called once per frame
	void Update () {
		
	}
}
