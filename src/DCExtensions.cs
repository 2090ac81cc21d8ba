using UnityEngine;

public static class DCExtensions {

	/// <summary>
	/// Replaces the anchor's children with one new instance of prefab at local position zero and
	/// returns it. isImmediate destroys the old children at once, so GetChild(0) is the new
	/// instance in the same frame; otherwise they go at the end of the frame.
	/// </summary>
	public static Transform FillObject(this Transform anchor, GameObject prefab, bool isImmediate = false) {
		for (int i = anchor.childCount - 1; i >= 0; i--) {
			GameObject old = anchor.GetChild(i).gameObject;
			if (isImmediate) Object.DestroyImmediate(old);
			else Object.Destroy(old);
		}
		if (prefab == null) return null;
		Transform t = (Object.Instantiate(prefab) as GameObject).transform;
		t.SetParent(anchor, false);
		t.localPosition = Vector3.zero;
		return t;
	}

	/// <summary>
	/// Stretches the rect over its parent, margin in from each side.
	/// </summary>
	public static void RectToFill(this RectTransform rect, float margin = 0f) {
		rect.anchorMin = Vector2.zero;
		rect.anchorMax = Vector2.one;
		rect.offsetMin = new Vector2(margin, margin);
		rect.offsetMax = new Vector2(-margin, -margin);
	}

	/// <summary>
	/// The number in full (no exponent) with at most the given number of decimals.
	/// </summary>
	public static string SizedString(this double value, int decimals) {
		return value.ToString("0." + new string('#', decimals));
	}
}
