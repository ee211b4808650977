/*
 * Each call to switchGaze flips the stored GazInput preference between 0 and 1 and saves it. If
 * GazInput was not 1 at Start, the first call only arms the switch and changes nothing.
 */
using UnityEngine;

public class GazeSwitcher : MonoBehaviour {

	int FirstStart;
	public void switchGaze()
	{
		if (FirstStart == 1)
		{
			if (PlayerPrefs.GetInt ("GazInput") == 1) {
				PlayerPrefs.SetInt ("GazInput", 0);
			} else {
				PlayerPrefs.SetInt ("GazInput", 1);
			}
			PlayerPrefs.Save ();
		} else
		{
			FirstStart = 1;
		}
	}

    // Use this for initialization
	void Start () {
        if (PlayerPrefs.GetInt("GazInput") == 1)
        {
            FirstStart = 1;
        }
    }
}
