/*
 * Rescales a plane every frame, in edit mode too, so it covers the screen while keeping the aspect
 * of defaultScale.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlaneFitToScreen : MonoBehaviour {

    public Vector3 defaultScale;

    Transform myTrans;
    float dRatio = 1;
    
    void Awake(){
        myTrans = transform;
        myTrans.localScale = defaultScale;
        
        if(defaultScale.x > 0) dRatio = defaultScale.y / defaultScale.x;
    }
    
    void Update () {
        if(defaultScale.x == 0) return;
        
        UpdateScale();
    }
    
    void UpdateScale(){
        float realRatio = (float)Screen.height / (float)Screen.width;
        
        if(realRatio > 0){
            
            // With defaultScale (16,9) dRatio is 0.5625; a 2340x1080 screen gives 0.46, so x
            // becomes 9/0.46 ≈ 19.5 and y stays 9; a 1024x768 screen gives 0.75, so y becomes 12.
            if(realRatio < dRatio){
                myTrans.localScale = new Vector3(defaultScale.y/realRatio, defaultScale.y, 0);
            }else if(realRatio > dRatio){
                myTrans.localScale = new Vector3(defaultScale.x, defaultScale.x*realRatio, 0);
            }
            
        }
    }
}
