/*
 * Keeps a row of tiles looping by pushing any tile left of leftAnchorPos right by whole moveOffset
 * steps, starting from the second frame.
 */
using UnityEngine;

public class BackgroundTileControl : MonoBehaviour {
	public float leftAnchorPos;
	public Transform[] rendersTrans;
	public Vector3 moveOffset;
	private bool isStart;
	void Update () {
		if (isStart==false) {
			isStart=true;
			return;
		}
		for (int i=0; i<rendersTrans.Length; i++) {
			if (rendersTrans[i].position.x < leftAnchorPos) {
				rendersTrans[i].transform.position += Mathf.Ceil((leftAnchorPos - rendersTrans[i].position.x)/moveOffset.x) * moveOffset;
			}
		}
	}
}
