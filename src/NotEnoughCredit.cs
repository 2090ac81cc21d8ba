/*
 * Reacts to an unaffordable cost by playing a failure sound and telling the player. A missing
 * arrow cost opens a dialogue with buy and cancel buttons, and a missing gem cost shows a short
 * toast. Any other cost type only plays the sound.
 */
using UnityEngine;
using System;

public static class NotEnoughCredit{

	public static void PopNotEnoughDlg(DCCost cost){
		
		DCUtility.soundPopAtOrigin("failed");
		
		if (cost.type == DCCostType.arrow){

			Dialogue dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor").GetComponent<Dialogue>();
			dlg.Init(
				Localization.Get("notEnoughArrow"),
				SpriteProvider.Instance.GetSprite("icon-arrowFull"),
				Localization.Get("notEnoughArrowDesc"),
				Localization.Get("buy"),
				Localization.Get("cancel"),
				(int num) => {	//버튼이 눌렸을 때 어떤 액션을 처리하는지

					// Only a button result of 0 opens the arrowSupply screen; other results do
					// nothing here.
					if (num == 0){
						PrefabProvider.Instance.InstancePrefab("arrowSupply", null, "UIAnchor");
					}

				}, false, null, null);
		}
		if (cost.type == DCCostType.gem){
			ToasterMessage.Instance.SetSimpleMessage(Localization.Get("notEnoughGem"));
		}
	}
}
