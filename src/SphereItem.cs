/*
 * On each enable, puts textureToUse on the background spheres. When SBS is set, the left and right
 * spheres get the texture and the single sphere is hidden. Otherwise the single sphere gets it and
 * the pair is hidden.
 */
using UnityEngine;

public class SphereItem : MonoBehaviour {

	public Texture2D textureToUse;
	public GameObject SphereEnvMenu;
	public GameObject SphereEnvMenuLeft;
	public GameObject SphereEnvMenuRight;
	public bool SBS;
	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable () {

		if (SBS)
		{
			// Renderer.material gives each renderer its own material instance, so this texture
			// change does not reach other objects that share the original material.
			SphereEnvMenuLeft.GetComponent<Renderer> ().material.mainTexture = textureToUse;
			SphereEnvMenuRight.GetComponent<Renderer> ().material.mainTexture = textureToUse;
			SphereEnvMenu.SetActive (false);
			SphereEnvMenuLeft.SetActive (true);
			SphereEnvMenuRight.SetActive (true);	
		} else {

			SphereEnvMenu.GetComponent<Renderer> ().material.mainTexture = textureToUse;
			SphereEnvMenuLeft.SetActive (false);
			SphereEnvMenuRight.SetActive (false);
			SphereEnvMenu.SetActive (true);	
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
