/*
 * Waits a set time, then hands its sprite, text and sound to ToasterMessage as an immediate image
 * message and removes its own object through GameObjectProvider. Init and OnEnable both start the
 * timer, and isCompleted limits the hand-off to once per run.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImgMsgTextDelayed : MonoBehaviour {
    public float destroyTime;
    public Sprite spr;
    public string msg;
    public string sound;
    
    private float startTime;
    private bool isCompleted;
    private bool isRealTime;

    public void Quit(){
        GameObjectProvider.Instance.KillObject(gameObject);
    }
    
    public void Init(float _destroyTime, Sprite _spr, string _msg, string _sound, bool _isRealTime = false){
        destroyTime = _destroyTime;
        spr = _spr;
        msg = _msg;
        sound = _sound;
        isRealTime = _isRealTime;
        
        isCompleted = false;
        
        // Real time ignores Time.timeScale, so the message still fires while the game is paused;
        // Time.time stops with it.
        if(isRealTime){
            startTime = Time.realtimeSinceStartup;
        }else{
            startTime = Time.time;
        }
    }
    
    void OnEnable(){
        isCompleted = false;
        
        if(isRealTime){
            startTime = Time.realtimeSinceStartup;
        }else{
            startTime = Time.time;
        }
    }

    void Update () {
        
        if(isCompleted)return;
        
        if(isRealTime){
            
            // The comparison is strict, so with a delay of 0 it fires on the first frame in which
            // any time has passed.
            if(Time.realtimeSinceStartup - startTime > destroyTime){
                isCompleted = true;
                ToasterMessage.Instance.SetImageMessage(spr, msg, sound);
                Quit();
            }
        }else{
            
            if(Time.time - startTime > destroyTime){
                isCompleted = true;
                ToasterMessage.Instance.SetImageMessage(spr, msg, sound);
                Quit();
            }
        }
    }
}
