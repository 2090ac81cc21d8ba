/*
 * Renders one stage button. It stores the stage number, colours the slot for the current mode and
 * plays an Animator state for locked, open, newly opened or current stages. Pressing it forwards
 * the slot to the activator's SelectSlot, but only for a playable stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSlotUI : MonoBehaviour {
    public GameObject activator;
    
    public Text stageNumText;
    public GameObject prevLinkObj;
    public Image slotImage;
    
    public Sprite[] slotSprite;
    public Color[] textColor;
    public Color[] shadowColor;
    
    [HideInNormalInspector]
    public int stageNum;
    
    private Animator anim;

    void Awake(){
        anim = GetComponent<Animator>();
    }
    
    public void SoundPopUnlock(){
        DCUtility.soundPopAtOrigin("fanfare", false);
    }

    public void UpdateUI(int stageNum, bool isInGame = false){
        // Fetched here as well, since UpdateUI can be called before Awake has run on an inactive
        // slot.
        if(anim == null)anim = GetComponent<Animator>();
        this.stageNum = stageNum;
        stageNumText.text = stageNum.ToString();

        // Index 0 styles Normal mode and index 1 Running; any other mode keeps the previous look.
        switch(DataClass.Instance.gameData.gameMode){
            case DCGameMode.Normal:
            slotImage.sprite = slotSprite[0];
            stageNumText.color = textColor[0];
            stageNumText.GetComponent<Shadow>().effectColor = shadowColor[0];
            break;
            case DCGameMode.Running:
            slotImage.sprite = slotSprite[1];
            stageNumText.color = textColor[1];
            stageNumText.GetComponent<Shadow>().effectColor = shadowColor[1];
            break;
        }

        if(DataClass.Instance.IsPlayableStage(stageNum, DataClass.Instance.gameData.gameMode)){
            prevLinkObj.SetActive(true);
            
            // The next stage plays "unlock" only when the caller asks for the in-game effect and
            // the stage is not yet cleared; every other case jumps straight to the fixed
            // "unlockFix" state.
            if(DataClass.Instance.GetNextStage(DataClass.Instance.gameData.gameMode) == stageNum){
                if(isInGame){
                    if(DataClass.Instance.IsClearedStage(stageNum, DataClass.Instance.gameData.gameMode))anim.Play("unlockFix", 0, 0);
                    else anim.Play("unlock", 0, 0);
                }
                else { anim.Play("unlockFix", 0, 0); }
            }else{
                anim.Play ("normal", 0, 0);
            }
            
        }else{
            prevLinkObj.SetActive(false);
            anim.Play ("lock", 0, 0);
        }
    }
    
    public void ButtonAct_Select(){
        if(DataClass.Instance.IsPlayableStage(stageNum, DataClass.Instance.gameData.gameMode))
            activator.SendMessage("SelectSlot", this, SendMessageOptions.DontRequireReceiver);
    }
}
