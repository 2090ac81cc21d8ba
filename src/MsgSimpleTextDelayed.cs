/*
 * After destroyTime seconds of game or real time, passes its text and sound to
 * ToasterMessage.SetSimpleMessage and removes its own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgSimpleTextDelayed : MonoBehaviour {
    public float destroyTime;
    public string msg;
    public string sound;
    
    private float startTime;
    private bool isCompleted;
    private bool isRealTime;

    public void Quit(){
        GameObjectProvider.Instance.KillObject(gameObject);
    }
    
    public void Init(float _destroyTime, string _msg, string _sound, bool _isRealTime = false){
        destroyTime = _destroyTime;
        msg = _msg;
        sound = _sound;
        isRealTime = _isRealTime;
        
        isCompleted = false;
        
        if(isRealTime){
            startTime = Time.realtimeSinceStartup;
        }else{
            startTime = Time.time;
        }
    }
    
    /// <summary>
    /// AddComponent on an active object runs OnEnable before Init, on the scaled clock; Init then
    /// restarts the timer on the chosen clock.
    /// </summary>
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
            
            if(Time.realtimeSinceStartup - startTime > destroyTime){
                // Set first so no later Update can post the message a second time.
                isCompleted = true;
                ToasterMessage.Instance.SetSimpleMessage(msg, sound);
                Quit();
            }
        }else{
            
            if(Time.time - startTime > destroyTime){
                isCompleted = true;
                ToasterMessage.Instance.SetSimpleMessage(msg, sound);
                Quit();
            }
        }
    }
}
