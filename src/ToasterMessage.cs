/*
 * Queues toast messages under storeAnchor and shows them one at a time under displayAnchor, each
 * for one second, with a pop animation and the message's own PopSound. SetObject enqueues a
 * message and starts the PopMessage coroutine when none is showing. For the first 0.5 s after
 * Awake nothing pops, and WaitTime then starts any messages already queued. The delayed overloads
 * only create a timer object that later calls the immediate overload.
 */
using UnityEngine;
using System.Collections;

public class ToasterMessage : MonoBehaviour {
    public static ToasterMessage Instance;
    
    public Transform storeAnchor;
    public Transform displayAnchor;
    
    public GameObject simpleMsgObj;
    public GameObject imgMsgObj;
    
    public Animator anim;

    private bool isPoped;
    /// <summary>
    /// True until WaitTime finishes, which holds back messages queued in the first half second.
    /// </summary>
    private bool waiting = true;

    void Awake(){
        waiting = true;
        StartCoroutine(WaitTime());
    }
    
    IEnumerator WaitTime() {
        yield return new WaitForSeconds(0.5f);
        waiting = false;
        
        if(storeAnchor.childCount > 0){
            StopAllCoroutines();
            StartCoroutine(PopMessage());
        }
    }

    void OnEnable(){
        Instance = this;
    }

    public void SetSimpleMessage(string msg, string soundName = ""){
        MsgSimpleText newMsg = (Instantiate(simpleMsgObj, storeAnchor.position, Quaternion.identity) as GameObject).GetComponent<MsgSimpleText>();
        
        newMsg.Init(msg, soundName);
        
        SetObject(newMsg.transform);
    }
    
    public void SetSimpleMessage(string msg, float delayTime, bool isRealTime, string soundName = "") {
        GameObject newObj = new GameObject("newMsg");
        MsgSimpleTextDelayed newMsg = newObj.AddComponent<MsgSimpleTextDelayed>();
        newMsg.Init(delayTime, msg, soundName, isRealTime);
    }

    public void SetImageMessage(Sprite spr, string msg, string soundName = ""){
        ImgMsgText newMsg = (Instantiate(imgMsgObj, storeAnchor.position, Quaternion.identity) as GameObject).GetComponent<ImgMsgText>();
        
        newMsg.Init(spr, msg, soundName);
        
        SetObject(newMsg.transform);
    }
    
    public void SetImageMessage(Sprite spr, string msg, float delayTime, bool isRealTime, string soundName = "") {
        GameObject newObj = new GameObject("newMsg");
        ImgMsgTextDelayed newMsg = newObj.AddComponent<ImgMsgTextDelayed>();
        newMsg.Init(delayTime, spr, msg, soundName, isRealTime);
    }
    
    public void SetObject(Transform messageObj){
        // With four queued, the oldest is dropped first, so at most four wait; DestroyImmediate
        // makes childCount drop at once.
        if(storeAnchor.childCount > 3){
            DestroyImmediate(storeAnchor.GetChild(0).gameObject);
        }
        
        messageObj.SetParent(storeAnchor);
        messageObj.SetAsLastSibling();
        messageObj.localPosition = Vector3.zero;
        messageObj.localScale = Vector3.one;
        
        // Only starts the coroutine when none is showing; during the final 0.5 s pause isPoped is
        // already false, so a new message restarts it.
        if(!isPoped && !waiting){
            gameObject.SetActive(true);
            StopAllCoroutines();
            StartCoroutine(PopMessage());
        }
    }

    IEnumerator PopMessage(){
        while(storeAnchor.childCount > 0){
            // Moves the toaster to the end of its parent's children so it draws above its
            // siblings.
            transform.SetAsLastSibling();
            
            for(int i = displayAnchor.childCount - 1; i >= 0; i--){
                Destroy (displayAnchor.GetChild(i).gameObject);
            }
            
            // The oldest message is the first child, since SetObject appends each new one as the
            // last sibling.
            Transform temp = storeAnchor.GetChild(0);
            temp.SetParent(displayAnchor);
            temp.localPosition = Vector3.zero;
            temp.localScale = Vector3.one;
            
            isPoped = true;
            anim.Play("pop", 0, 0);
            // PopSound is sent by name, so a message without that method is shown silently.
            temp.SendMessage("PopSound",SendMessageOptions.DontRequireReceiver);
            
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f));
        }
        
        isPoped = false;
        
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.5f));
        
        for (int i = displayAnchor.childCount - 1; i >= 0; i--) {
            Destroy (displayAnchor.GetChild(i).gameObject);
        }
    }
}
