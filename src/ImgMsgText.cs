/*
 * Holds a toast entry showing a sprite and text; Init fills it, and PopSound plays its stored
 * sound only when one was given.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImgMsgText : MonoBehaviour {
    public Image img;
    public Text msgText;
    
    private string popSound;
    
    public void PopSound(){
        if(!string.IsNullOrEmpty(popSound)){
            DCUtility.soundPopAtOrigin(popSound, false);
        }
    }
    
    public void Init(Sprite spr, string msg, string soundName = ""){
        img.sprite = spr;
        msgText.text = msg;
        
        popSound = soundName;
    }
}
