using UnityEngine;

public static class PreviewScreenUtil {

	/// <summary>
	/// The object's bounds in screen pixels (XScaleModifayer compares the width with a share of
	/// Screen.width): its BoxCollider2D, or else its sprite, times its scale, at the main camera's
	/// pixels per world unit (world units when there is no camera). Zero size when it has neither.
	/// </summary>
	public static Rect getObjectBounds(GameObject go) {
		Vector2 size = Vector2.zero;
		Vector2 center = go.transform.position;
		BoxCollider2D box = go.GetComponent<BoxCollider2D>();
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
		if (box != null) {
			size = box.size;
			center += box.offset;
		} else if (sr != null && sr.sprite != null) {
			size = sr.sprite.rect.size / sr.sprite.pixelsPerUnit;
		}
		Vector3 scale = go.transform.localScale;
		size = new Vector2(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y));
		Camera cam = Camera.main;
		float ppu = cam != null ? Screen.height / (2f * cam.orthographicSize) : 1f;
		return new Rect((center.x - size.x / 2f) * ppu, (center.y - size.y / 2f) * ppu, size.x * ppu, size.y * ppu);
	}
}
