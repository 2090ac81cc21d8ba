/*
 * Toggles the active state of one objs entry, chosen by index.
 */
using UnityEngine;

public class AnimObjEnable : MonoBehaviour {
	public GameObject[] objs;
	
	public void TurnOn(int num) {
		objs[num].SetActive(true);
	}
	
	public void TurnOff(int num) {
		objs[num].SetActive(false);
	}
}
