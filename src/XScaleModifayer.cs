/*
 * Scales the object uniformly so its measured width equals XMaxSize percent of screen width, so 10
 * on 1080 pixels gives 108. With scaleDownOnly, narrower objects are left unchanged. Runs in Awake
 * and, unless calulateStartOnly is set, every FixedUpdate.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour
{
	public bool scaleDownOnly = false;
	public bool calulateStartOnly = false;	
	
	public float XMaxSize = 10;

	void Awake()
	{
		Calculate();
	}

	void FixedUpdate ()
    {
		if (!calulateStartOnly)
		   Calculate();
	}
	
	
	public void Calculate()
	{
		var currSize = PreviewScreenUtil.getObjectBounds (gameObject);

		float max = Screen.width / 100f * XMaxSize;
		if (currSize.width < max && scaleDownOnly)
			return;

		float scaleMultiplayer = max / currSize.width;

		transform.localScale = transform.localScale * scaleMultiplayer;
    }
}
