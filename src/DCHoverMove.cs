using UnityEngine;

/// <summary>
/// Bobs the object up and down around where it was enabled. It moves by the change of the offset
/// each frame, so reparenting or other movers are not undone; disabling takes the offset back out.
/// </summary>
public class DCHoverMove : MonoBehaviour {
	public float amplitude = 0.15f;
	public float speed = 4f;

	float startTime;
	float lastOffset;

	void OnEnable() {
		startTime = Time.time;
		lastOffset = 0f;
	}

	void OnDisable() {
		transform.localPosition -= new Vector3(0f, lastOffset, 0f);
		lastOffset = 0f;
	}

	void Update() {
		float offset = Mathf.Sin((Time.time - startTime) * speed) * amplitude;
		transform.localPosition += new Vector3(0f, offset - lastOffset, 0f);
		lastOffset = offset;
	}
}
