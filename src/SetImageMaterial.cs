using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps the material of the Image (or else the Renderer) on its object; null puts back the
/// material it had at first.
/// </summary>
public class SetImageMaterial : MonoBehaviour {
	Image image;
	Renderer render;
	Material defaultMat;
	bool isInited;

	void Awake() {
		Init();
	}

	void Init() {
		if (isInited) return;
		isInited = true;
		image = GetComponent<Image>();
		render = GetComponent<Renderer>();
		if (image != null) defaultMat = image.material;
		else if (render != null) defaultMat = render.sharedMaterial;
	}

	public void SetRenderMat(Material mat) {
		Init();
		if (mat == null) mat = defaultMat;
		if (image != null) image.material = mat;
		else if (render != null) render.sharedMaterial = mat;
	}
}
