/*
 * One shop product slot: Init shows its name, bonus and price and picks the buy or retry tab from
 * state. ButtonAct sends the data by method name to activator, which must define GoldItemSelect
 * and ReteyGetGoldItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopInAppItemSlot : MonoBehaviour {
	public GameObject activator;
	public Text itemName;
	public Text bonusName;
	public Text buyBtnName;
	public string itemNameFormat;
	public DCTab buttonTab;

	InAppItemData itemData;
	public void Init (InAppItemData diaData) {
		itemData = diaData;
		buttonTab.TabSelect (itemData.state < 0 ? 1 : 0);
		if (bonusName != null) {
			// The bonus label is hidden for a 0% bonus.
			bonusName.gameObject.SetActive (itemData.bonus > 0);
			bonusName.text = string.Format ("+{0}%", itemData.bonus.ToString ());
		}
		itemName.text = string.Format(Localization.Get("inAppItem") + " " + itemNameFormat,itemData.inAppAmount);
		// The price is shown with two decimals, so a cost of 4.5 reads $4.50.
		buyBtnName.text = string.Format ("${0}",itemData.cost.ToString("0.00"));
	}
	public void ButtonAct(){
		if (itemData.state < 0) {
			activator.SendMessage ("ReteyGetGoldItem", itemData);
		} else {
			activator.SendMessage ("GoldItemSelect", itemData);
		}
	}
}
