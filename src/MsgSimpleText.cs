/*
 * Holds a text-only toast entry; PopSound plays the sound given to Init, or the default "uiPop"
 * when none was given.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgSimpleText : MonoBehaviour {
    public Text msgText;
    
    private string popSound;
    
    public void PopSound(){
        if(!string.IsNullOrEmpty(popSound)){
            DCUtility.soundPopAtOrigin(popSound, false);
        }else{
            DCUtility.soundPopAtOrigin("uiPop", false);
        }
    }
    
    public void Init(string msg, string soundName = ""){
        msgText.text = msg;
        
        popSound = soundName;
    }
}
