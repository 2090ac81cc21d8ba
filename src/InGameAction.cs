/*
 * Lets the player hold one special arrow at a time, paid with in-run coins. Choosing a new type
 * refunds the current type's cost and charges the new one. Choosing the held type again refunds it
 * and clears the selection. Cost labels are filled on enable, and fill gauges show how close the
 * coins are to each cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameAction : MonoBehaviour
{
	public DCTab activeMarkTab;
	public Text powerArrowCostText;
	public Text spreadArrowCostText;
	public Text bombArrowCostTexte;
	public Image[] fillGaugeImage;
	public GameObject[] activeMark;
	
	GameData gd;
	int currentSelectArrow;
	
	void OnEnable ()
	{
		if (! StartFlag.isStart) return;
		currentSelectArrow = 0;
		gd = DataClass.Instance.gameData;
		powerArrowCostText.text = AppData.Instance.GetArrowCoinCost(1).ToString();
		spreadArrowCostText.text = AppData.Instance.GetArrowCoinCost(2).ToString();
		bombArrowCostTexte.text = AppData.Instance.GetArrowCoinCost(3).ToString();
		DataClass.Instance.gameData.OnSelectedArrowTypeChange.OnAction += UpdateUI;
		DataClass.Instance.gameData.OnCoinNumChange.OnAction += UpdateCoin;
		
		UpdateUI(DataClass.Instance.gameData.SelectedArrowType);
		UpdateCoin(DataClass.Instance.gameData.CoinNum);
	}

	void OnDisable ()
	{
		if (! StartFlag.isStart) return;
		DataClass.Instance.gameData.OnSelectedArrowTypeChange.OnAction -= UpdateUI;
		DataClass.Instance.gameData.OnCoinNumChange.OnAction -= UpdateCoin;
	}
	
	public void ButtonAct_PowArrow (int type)
	{
		// currentSelectArrow changes only in UpdateUI, from the selected-type change event.
		if (currentSelectArrow == type) {
			gd.CoinNum += AppData.Instance.GetArrowCoinCost(currentSelectArrow);
			gd.SelectedArrowType = 0;	// none
			return;
		} else if (gd.CoinNum >= AppData.Instance.GetArrowCoinCost(type)) {
			gd.CoinNum += AppData.Instance.GetArrowCoinCost(currentSelectArrow);
			gd.CoinNum -= AppData.Instance.GetArrowCoinCost(type);
			gd.SelectedArrowType = type;
		}
		UpdateCoin(DataClass.Instance.gameData.CoinNum);
	}
	
	void UpdateCoin (int num)
	{
		for (int i=1;i<4;++i) {
			// A gauge reads empty for the selected type or when the coins reach the cost. For
			// example, 3 coins against a cost of 6 gives 1 - 0.5 = 0.5. Unity clamps fillAmount to
			// 0..1, so a surplus still reads 0 and lights the mark.
			fillGaugeImage[i-1].fillAmount = 1f - (gd.SelectedArrowType == i ? 1f : (float)gd.CoinNum / AppData.Instance.GetArrowCoinCost(i));
			activeMark[i-1].SetActive(fillGaugeImage[i-1].fillAmount <= 0);
		}
	}
	
	void UpdateUI (int num)
	{
		currentSelectArrow = num;
		// Type 0 gives tab index -1.
		activeMarkTab.TabSelect(num-1);
	}
}
