/*
 * On Awake, places this object at an offset from the CharAnchor-tagged object. Each frame it then
 * writes half the x gap between them into the game data's Distance.
 */
using UnityEngine;

public class DistFlagControl : MonoBehaviour {

	public Vector3 offset;

	Transform charTrans;
	Transform myTrans;

	GameData gd;

	void GetCharTrans()
	{
		GameObject go = GameObject.FindGameObjectWithTag("CharAnchor");
		if(go != null)
		{
			charTrans = go.transform;
			transform.position = charTrans.position + offset;
		}
	}

	void Awake()
	{
		myTrans = transform;
		if(charTrans == null)
		{
			GetCharTrans();
			return;
		}
	}

	void OnEnable()
	{
		if (!StartFlag.isStart) return;
		gd = DataClass.Instance.gameData;
	}

	void Update()
	{
		gd.Distance = (charTrans.position.x - myTrans.position.x)/2;
	}
}
