/*
 * A cover that shows a message. DestroyCover removes the GameObject of every active cover found in
 * the scene, whichever code created it.
 */
using UnityEngine;

using UnityEngine.UI;

public class CoverForDelay : MonoBehaviour
{
    public Text msgText;

    public void Init(string message)
    {
        this.msgText.text = message;
    }

    public static void DestroyCover()
    {
        CoverForDelay[] covers = GameObject.FindObjectsOfType<CoverForDelay>();

        if (covers != null)
        {
            for (int i = 0; i < covers.Length; ++i)
            {
                Destroy(covers[i].gameObject);
            }
        }
    }
}
