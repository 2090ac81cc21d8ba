/*
 * Paged stage map. Each page shows slotsOdd.Length stages, and pages alternate between two slot
 * sets: the odd set under pageOddAnchor for page indexes 0, 2, 4 and the even set under
 * pageEvenAnchor for 1, 3, 5, so one set can slide out while the other slides in. OnEnable picks
 * the page holding the next stage, lays out the slots, renders it and parks the unused page
 * off-screen. Button presses and horizontal swipes change pageNum, re-render the new page and
 * start an iTween slide; UpdateEnd, called at the end of each tween, unlocks input again. Choosing
 * a playable slot charges the start cost and tells the game state machine to start.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSelectUI : MonoBehaviour {
	public Text pageText;
	/// <summary>
	/// Defines the page size; slotsEven, slotOddLine and slotEvenLine are indexed with its
	/// positions, so each needs at least as many entries.
	/// </summary>
	public StageSlotUI[] slotsOdd;
    public StageSlotUI[] slotsEven;
    /// <summary>
    /// Entry i sits between slot i-1 and slot i, so entry 0 is never placed.
    /// </summary>
    public RectTransform[] slotOddLine;
    public RectTransform[] slotEvenLine;
    
    public RectTransform pageOddAnchor;
    public RectTransform pageEvenAnchor;
    
    /// <summary>
    /// Indexed by pageNum % 2: entry 0 belongs to the odd set, entry 1 to the even set.
    /// </summary>
    public GameObject[] nextLinkObj;
    
    public Button prevButtonObj;
    public Button nextButtonObj;
    
    protected int pageNum;
    protected int maxPage;
    protected bool isStart;
    
    /// <summary>
    /// False while a page tween runs and until the first UpdateEnd; the page buttons and swipes do
    /// nothing while it is false.
    /// </summary>
    private bool isAnimatable;
    
    private float screenWidth = 1280;
    
    private Vector2 dragStart = Vector2.zero;
	
	void OnEnable(){
        if(!StartFlag.isStart)return;
        
        isStart = true;
        
        // Opens on the page of the next stage: with 5 slots and next stage 12, (12 - 1) / 5 = 2,
        // the third page.
        pageNum = (DataClass.Instance.GetNextStage(DataClass.Instance.gameData.gameMode) - 1) / slotsOdd.Length;
        maxPage = GetMaxPage();

        screenWidth = GameObject.FindGameObjectWithTag("UICanvas").GetComponent<RectTransform>().sizeDelta.x;
        AlignSlot();
        UpdateUI();
        
        
        // The page not in view is parked 100 units past the right edge; the closing UpdateEnd
        // enables input and writes the page label.
        if((pageNum+1) % 2 == 0){
            pageEvenAnchor.anchoredPosition = Vector3.zero;
            pageOddAnchor.anchoredPosition = new Vector2(screenWidth + 100, 0);
        }else{
            pageOddAnchor.anchoredPosition = Vector3.zero;
            pageEvenAnchor.anchoredPosition = new Vector2(screenWidth + 100, 0);
        }
        UpdateEnd();
	}
    
    private void AlignSlot(){
        GameObject UICanvas = GameObject.FindGameObjectWithTag("UICanvas");
        if(UICanvas == null)return;
        float screenWidth = (UICanvas.transform as RectTransform).sizeDelta.x;
        // Spreads the slots evenly with 200 units kept free on each side: a 1280-wide canvas and 5
        // slots give an interval of 220 and x at -440, -220, 0, 220, 440, keeping each parent's y.
        float interval = (screenWidth - 400) / ((float)slotsOdd.Length - 1f);
        float initX = (-screenWidth + 400) / 2f;
        
        for(int i = 0; i < slotsOdd.Length; i++){
            ((slotsOdd[i].transform.parent as RectTransform)).anchoredPosition = new Vector2(initX + interval * (float)i, (slotsOdd[i].transform.parent as RectTransform).anchoredPosition.y);
            ((slotsEven[i].transform.parent as RectTransform)).anchoredPosition = new Vector2(initX + interval * (float)i, (slotsEven[i].transform.parent as RectTransform).anchoredPosition.y);
        }
        
        for(int i = 1; i < slotsOdd.Length; i++){
            // Each line is centred between two neighbouring slots and turned to the signed
            // direction from the earlier slot to the later one: the angle of temp, which points
            // backwards, plus 180 degrees.
            slotOddLine[i].anchoredPosition = ((slotsOdd[i-1].transform.parent as RectTransform).anchoredPosition + (slotsOdd[i].transform.parent as RectTransform).anchoredPosition) / 2f;
            Vector2 temp = ((slotsOdd[i-1].transform.parent as RectTransform).anchoredPosition - (slotsOdd[i].transform.parent as RectTransform).anchoredPosition);
            slotOddLine[i].eulerAngles = new Vector3(0, 0, 180f + Vector2.Angle(temp, Vector2.right) * (temp.y > 0 ? 1 : -1));
            
            slotEvenLine[i].anchoredPosition = ((slotsEven[i-1].transform.parent as RectTransform).anchoredPosition + (slotsEven[i].transform.parent as RectTransform).anchoredPosition) / 2f;
            temp = ((slotsEven[i-1].transform.parent as RectTransform).anchoredPosition - (slotsEven[i].transform.parent as RectTransform).anchoredPosition);
            slotEvenLine[i].eulerAngles = new Vector3(0, 0, 180f + Vector2.Angle(temp, Vector2.right) * (temp.y > 0 ? 1 : -1));
        }
    }
    
    private int GetFocusStage(){
        UserData userData = DataClass.Instance.userData;
        GameData gameData = DataClass.Instance.gameData;
        
        switch(gameData.gameMode){
            case DCGameMode.Normal:
            if(userData.lastStageNum == userData.clearStageNum)return userData.clearStageNum + 1;
            else return userData.lastStageNum;
            
            case DCGameMode.Running:
            if(userData.lastRunningStageNum == userData.clearRunningStageNum)return userData.clearRunningStageNum + 1;
            else return userData.lastRunningStageNum;
        }
        return 1;
    }
    
    /// <summary>
    /// The last page that can be reached: the one that holds the stage after the highest cleared
    /// stage.
    /// </summary>
    private int GetMaxPage(){
        UserData userData = DataClass.Instance.userData;
        GameData gameData = DataClass.Instance.gameData;
        
        switch(gameData.gameMode){
            case DCGameMode.Normal:
            // With 5 slots and 10 cleared stages this gives 2, the page holding stage 11; a mode
            // other than Normal or Running gets 1.
            return userData.clearStageNum / slotsOdd.Length;
            
            case DCGameMode.Running:
            return userData.clearRunningStageNum / slotsOdd.Length;
        }
        return 1;
        
    }
    
    public virtual void UpdateUI(){
        for (int i = 0; i < slotsOdd.Length; i++) {
            // Only the set of the current page is refreshed; the other set keeps what it showed
            // before.
            if((pageNum+1) % 2 == 0){
                slotsEven[i].UpdateUI(pageNum * slotsOdd.Length + i + 1, false);
            }else{
                
                slotsOdd[i].UpdateUI(pageNum * slotsOdd.Length + i + 1, false);
            }
        }
        
        nextLinkObj[pageNum % 2].SetActive(DataClass.Instance.IsPlayableStage((pageNum+1) * slotsOdd.Length + 1, DataClass.Instance.gameData.gameMode));
        
        prevButtonObj.gameObject.SetActive(pageNum > 0);
        nextButtonObj.gameObject.SetActive(pageNum < maxPage);
    }
    public void ButtonAct_NextPage(){
        if(!isAnimatable)return;
        DCUtility.soundPopAtOrigin("click", false);
        
        // pageNum is changed and the page re-rendered before the slide, so the incoming anchor
        // already shows the new stages; at the last page a short bounce plays instead.
        if(pageNum < maxPage){
            pageNum++;
            UpdateUI();
            PageAnim(true);
        }else{
            PageSprinAnim(true);
        }
    }
    public void ButtonAct_PrevPage(){
        if(!isAnimatable)return;
        
        DCUtility.soundPopAtOrigin("click", false);
        if(pageNum > 0){
            pageNum--;
            UpdateUI();
            PageAnim(false);
        }else{
            PageSprinAnim(false);
        }
    }
    
    private void PageAnim(bool isNext){
        prevButtonObj.interactable = false;
        nextButtonObj.interactable = false;
        isAnimatable = false;
        
        // After pageNum has moved, outPage is the anchor of the new page: it is placed one screen
        // width off on the side it comes from and tweened to 0 over 0.2 s, while inPage, the old
        // page, leaves to the opposite side.
        RectTransform outPage = (pageNum+1) % 2 == 0 ? pageEvenAnchor : pageOddAnchor;
        RectTransform inPage = (pageNum+1) % 2 == 0 ? pageOddAnchor : pageEvenAnchor;
        
        outPage.anchoredPosition = new Vector2(isNext ? screenWidth : -screenWidth, 0);
        
        iTween.MoveTo(outPage.gameObject, iTween.Hash("islocal", true, "x", 0, "time", 0.2f, "easetype", iTween.EaseType.easeInOutSine));
        // iTween calls UpdateEnd by name on this object when the old page finishes moving, which
        // re-enables input.
        iTween.MoveTo(inPage.gameObject, iTween.Hash("islocal", true, "x", isNext ? -screenWidth : screenWidth, "time", 0.2f, "easetype", iTween.EaseType.easeInOutSine, "oncompletetarget", this.gameObject, "oncomplete", "UpdateEnd"));
    }
    private void PageSprinAnim(bool isNext){
        prevButtonObj.interactable = false;
        nextButtonObj.interactable = false;
        isAnimatable = false;
        
        RectTransform outPage = (pageNum+1) % 2 == 0 ? pageEvenAnchor : pageOddAnchor;
        
        // Nudges the current page 30 units, left for next and right for previous, then back,
        // taking 0.1 s each way, to show there is no page there; UpdateEnd runs after the return.
        iTween.MoveTo(outPage.gameObject, iTween.Hash("islocal", true, "x", isNext ? -30 : 30, "time", 0.1f, "easetype", iTween.EaseType.easeInOutSine, "oncompletetarget", this.gameObject, "oncomplete", "PageSprinAnimEnd"));
    }
    private void PageSprinAnimEnd(){
        RectTransform outPage = (pageNum+1) % 2 == 0 ? pageEvenAnchor : pageOddAnchor;
        
        iTween.MoveTo(outPage.gameObject, iTween.Hash("islocal", true, "x", 0, "time", 0.1f, "easetype", iTween.EaseType.easeInOutSine, "oncompletetarget", this.gameObject, "oncomplete", "UpdateEnd"));
    }
    private void UpdateEnd(){
        isAnimatable = true;
        prevButtonObj.interactable = true;
        nextButtonObj.interactable = true;
        
        pageText.text = string.Format("PAGE <color=cyan>{0}</color>", (pageNum+1));
    }
    
    public virtual void SelectSlot(StageSlotUI slot){
        UserData userData = DataClass.Instance.userData;
        // Locked stages are ignored; a playable stage costs startGameCost, and without enough
        // arrows the not-enough dialog opens and nothing else changes.
        if(DataClass.Instance.IsPlayableStage(slot.stageNum, DataClass.Instance.gameData.gameMode)){
            if(userData.ArrowNum >= AppData.Instance.startGameCost.amount){
                userData.ConsumeArrow();
                
                isStart = false;
            
                DataClass.Instance.gameData.currentStageNum = slot.stageNum;
                userData.record.gamePlayCount++;
                DataClass.Instance.gameData.gameCount ++;
                
                // From the tenth play on, each play adds one to the achievement until it reports
                // complete; the same holds from the hundredth play.
                if(userData.record.gamePlayCount >= 10 && !DCAchievementManager.Instance.GetAchieveEntityByName("gamePlay10times").isComplete)
                    DCAchievementManager.Instance.GetAchieveEntityByName("gamePlay10times").Increase(1);
                if(userData.record.gamePlayCount >= 100 && !DCAchievementManager.Instance.GetAchieveEntityByName("gamePlay100times").isComplete)
                    DCAchievementManager.Instance.GetAchieveEntityByName("gamePlay100times").Increase(1);
                
                switch(DataClass.Instance.gameData.gameMode){
                    case DCGameMode.Normal:
                    // Normal mode keeps rankDisplayType at 0 or 1 and Running mode at 2 or more,
                    // resetting it when it is outside that range.
                    if(SettingData.Instance.rankDisplayType > 1)SettingData.Instance.rankDisplayType = 0;
                    GameControl.Instance.fsm.SendEvent("GAME_NORMAL");
                    break;
                    case DCGameMode.Running:
                    if(SettingData.Instance.rankDisplayType < 2)SettingData.Instance.rankDisplayType = 2;
                    GameControl.Instance.fsm.SendEvent("GAME_RUNNING");
                    break;
                }
            }else{
                NotEnoughCredit.PopNotEnoughDlg(AppData.Instance.startGameCost);
            }
        }
    }
    
    public void OnBeginDrag(){
        if(Application.isEditor){
            dragStart = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }else{
            if(Input.touchCount > 0){
                dragStart = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
            }
        }
    }
    public void OnEndDrag(){
        Vector2 touch = Vector2.zero;
        if(Application.isEditor){
            touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }else{
            if(Input.touchCount > 0){
                touch = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
            }
        }
        
        // A drag that ends more than one world unit left of its start turns to the next page, and
        // one ending more than one unit right turns to the previous page; shorter drags do
        // nothing.
        Vector2 angle = (dragStart - touch); 
        if(angle.x > 1f)ButtonAct_NextPage();
        if(angle.x < -1f)ButtonAct_PrevPage();
    }
}
