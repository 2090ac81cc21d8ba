/*
 * Keeps a static handle to the transition overlay and hides it on Start; TurnOn and TurnOff show
 * or hide both activeObj and this object together.
 */
using UnityEngine;

public class SceneTransition : MonoBehaviour {
    public static SceneTransition Instance;
    
    public GameObject activeObj;
    
    void Awake(){
        Instance = this;
    }

    void Start () {
        TurnOff();
    }
    
    public void TurnOn(){
        activeObj.SetActive(true);
        gameObject.SetActive(true);
    }
    public void TurnOff(){
        activeObj.SetActive(false);
        gameObject.SetActive(false);
    }
    
}
