/*
 * Fills targetAnchor with the playable prefab of the selected background if it was purchased,
 * otherwise with the bg01 entry's prefab; skipped until StartFlag.isStart is set.
 */
using UnityEngine;

public class BackgroundPlayable : MonoBehaviour
{
    public Transform targetAnchor;

    void Awake()
    {
		if (!StartFlag.isStart)
			return;

        BackgroundStatic bs = BackgroundStatic.dict[DataClass.Instance.userData.SelectedBg];
        if (DataClass.Instance.userData.purchasedItemList.Contains(bs.id))
            targetAnchor.FillObject(bs.playablePrefab);
        else
            targetAnchor.FillObject(BackgroundStatic.dict["bg01"].playablePrefab);
    }

}
