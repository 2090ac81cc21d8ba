/*
 * On start, shows every object in googleObjs and hides every object in IOSObjs; a null array is
 * skipped.
 */
using UnityEngine;

public class ShowObjectPlatform : MonoBehaviour {
	public GameObject[] googleObjs;
	public GameObject[] IOSObjs;

	// Use this for initialization
	void Start () {
		GoogleObjsActive(true);
		IOSObjsActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void GoogleObjsActive(bool active)
	{
		if (googleObjs == null)
						return;

		for(int i = 0; i < googleObjs.Length; i++)
		{
			googleObjs[i].SetActive(active);
		}
	}

	void IOSObjsActive(bool active)
	{
		if (IOSObjs == null)
						return;

		for(int i = 0; i < IOSObjs.Length; i++)
		{
			IOSObjs[i].SetActive(active);
		}
	}
}
