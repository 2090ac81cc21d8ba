/*
 * Gives this renderer its own copy of its material in Awake, so the texture property reads and
 * swaps only this object's main texture.
 */
using UnityEngine;

public class SA_Texture : MonoBehaviour
{

	void Awake() {
		GetComponent<Renderer>().material = new Material(GetComponent<Renderer>().material);
		
	}

	//-----------------------------------
	// Getters-Setters
	//-----------------------------------

	public Texture texture {
		get {
			return GetComponent<Renderer>().material.mainTexture;
			
		} set {
			GetComponent<Renderer>().material.mainTexture = value;
		}
	

	}
	
}
