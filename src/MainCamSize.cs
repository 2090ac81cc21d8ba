/*
 * Sets an orthographic camera's size from the screen dimensions when enabled, and again every
 * frame when everyFrame is on; with ExecuteInEditMode this also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MainCamSize : MonoBehaviour
{
    public Camera cam;

    public bool everyFrame;

    public float sizeOffset = 48f;
    public float offset = 1;

    void OnEnable()
    {
        if (cam != null)
        {
            float pixelCorrect = Mathf.Pow(480 * 1920, 0.5f) / Mathf.Pow(Screen.height * Screen.width, 0.5f);

            // The width terms cancel, giving height / (2 * sizeOffset * offset) scaled by
            // pixelCorrect. At 1920x1080 with the defaults this is 1080 / 96 * (960 / 1440) = 7.5.
            cam.orthographicSize = Screen.width / ((float)Screen.width / Screen.height * 2 * sizeOffset * offset) * pixelCorrect;
        }
    }

    void Update()
    {
        if (everyFrame && cam != null)
        {
            float pixelCorrect = Mathf.Pow(480 * 1920, 0.5f) / Mathf.Pow(Screen.height * Screen.width, 0.5f);
            // 画面サイズと標準サイズの面積比の平方根
            // 画素密度の違いを考慮するための補正値、おまじない的な存在

            cam.orthographicSize = Screen.width / ((float)Screen.width / Screen.height * 2 * sizeOffset * offset) * pixelCorrect;
        }
    }
}
