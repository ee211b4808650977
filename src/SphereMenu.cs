/*
 * At Start, shows textureToUse on this object's own renderer. ChangeBackground pushes the same
 * texture onto all three background spheres. It does not change which of them is active, so the
 * sphere currently showing keeps its visibility.
 */
using UnityEngine;

public class SphereMenu : MonoBehaviour {

	public Texture2D textureToUse;
	public GameObject SphereEnvMenu;
	public GameObject SphereEnvMenuLeft;
	public GameObject SphereEnvMenuRight;
	// Use this for initialization
	void Start () {
		gameObject.GetComponent<Renderer> ().material.mainTexture = textureToUse;
	}

	public void ChangeBackground()
	{
		SphereEnvMenu.GetComponent<Renderer> ().material.mainTexture = textureToUse;
		SphereEnvMenuLeft.GetComponent<Renderer> ().material.mainTexture = textureToUse;
		SphereEnvMenuRight.GetComponent<Renderer> ().material.mainTexture = textureToUse;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
