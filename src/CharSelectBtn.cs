/*
 * Plays a click sound and opens the character-select object.
 */
using UnityEngine;

public class CharSelectBtn : MonoBehaviour {

	public void ButtonAct_CharSelect(){
		DCUtility.soundPopAtOrigin("click");
		GameObjectProvider.Instance.StartupObject("charSelect", null);
	}

}
