/*
 * Shows the tip only the first time, since a set "tip01" flag hides it.
 */
using UnityEngine;

public class TipUI : MonoBehaviour {
	
	void OnEnable () {
        if(!StartFlag.isStart)return;
		if(DataClass.Instance.userData.GetFlag("tip01") > 0)gameObject.SetActive(false);
		
		DataClass.Instance.userData.SetFlag("tip01", 1);
	}
}
