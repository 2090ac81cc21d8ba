using UnityEngine;

public class CheckPlatform : MonoBehaviour {

	public GameObject googleTab;
	public GameObject IOSTab;
	// Use this for initialization
	void Start () {
		// Tab 0 shows the Google tab; any other number shows the iOS tab.
		TabSelect (0); //default google
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void TabSelect(int num)
	{
		if (num == 0) {
			googleTab.SetActive (true);
			IOSTab.SetActive (false);
		} else {
			IOSTab.SetActive(true);
			googleTab.SetActive (false);
		}
	}
}
