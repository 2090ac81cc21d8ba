/*
 * Shows a cost on a UI label and an optional icon, for either an integer DCCost or a string-backed
 * DCDoubleCost. Assigning either property redraws at once. Both setters handle the same three
 * cases: unavailable shows a dash, free shows nothing, and any other type shows the amount plus
 * the sprite named after the cost type.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;


public class DCCostControl : MonoBehaviour {

	public Image costType;
	public Text amountText;
	public int shortingLimit;

	DCCost cost;
	DCDoubleCost costDouble;

	public DCCost Cost{
		get{
			return cost;
		}
		set{
			cost = value;

			if(cost.type == DCCostType.notAvailable){
				amountText.text = "-";
				if(costType != null){
					costType.gameObject.SetActive(false);
				}
			}else if(cost.type == DCCostType.free){
				amountText.text = string.Empty;
				if(costType != null){
					costType.gameObject.SetActive(false);
				}
			}else{
				// The amount goes through DCUtility.intToSimple only when shortingLimit is
				// positive and exceeded. A zero or negative shortingLimit prints the full number.
				if(shortingLimit > 0 && cost.amount > shortingLimit){
					amountText.text = (DCUtility.intToSimple(cost.amount, true));
				}else{
					amountText.text = cost.amount.ToString();
				}

				if(costType != null){
					costType.gameObject.SetActive(true);
					costType.sprite = SpriteProvider.Instance.GetSprite(cost.type.ToString());
					// Native size is applied only when aspect is not preserved, so an icon that
					// preserves its aspect keeps its layout size.
					if(costType.preserveAspect == false){
						costType.SetNativeSize();
					}
				}
			}
		}
	}

	public DCDoubleCost CostDouble{
		get{
			return costDouble;
		}
		set{
			costDouble = value;

			if(costDouble.type == DCCostType.notAvailable){
				amountText.text = "-";
				if(costType != null){
					costType.gameObject.SetActive(false);
				}
			}else if(costDouble.type == DCCostType.free){
				amountText.text = string.Empty;
				if(costType != null){
					costType.gameObject.SetActive(false);
				}
			}else{
				if(shortingLimit > 0 && costDouble.Amount > shortingLimit){
					amountText.text = (DCUtility.intToSimple(costDouble.Amount, true));
				} else{
					amountText.text = costDouble.Amount.SizedString(3);
				}

				if(costType != null){
					costType.gameObject.SetActive(true);
					costType.sprite = SpriteProvider.Instance.GetSprite(costDouble.type.ToString());
					if(costType.preserveAspect == false){
						costType.SetNativeSize();
					}
				}
			}
		}
	}

}
