/*
 * Shows a town level-up toast: type picks the tab on both the name and image tabs, and the level
 * is shown one higher, so 2 becomes "Lv3".
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgTownLvUp : MonoBehaviour {
    public DCTab nameTab;
    public DCTab imageTab;
    
    public Text levelupText;

    public void PopSound() {
        DCUtility.soundPopAtOrigin("levelUp", false);
    }
    
    public void Init(int type, int level){
        nameTab.TabSelect(type);
        imageTab.TabSelect(type);
        levelupText.text = string.Format("Lv{0}",level + 1);
    }
}
