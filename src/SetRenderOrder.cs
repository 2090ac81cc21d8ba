/*
 * Sets this object's renderer sorting order to renderOrder once, on Awake.
 */
using UnityEngine;

public class SetRenderOrder : MonoBehaviour {

	public int renderOrder = 1;

	void Awake(){
		renderer.sortingOrder = renderOrder;
	}

}
