/*
 * Runs three instant, coin-paid actions during a run: shield, spread and bomb spread. A tap pays
 * the cost, marks that type as selected, starts a cool-down and fires the action. CoolTimeEnd
 * later clears the selection and redraws the gauges. Gauges and button colours follow the coin
 * count through the coin change event.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameActionRunning : MonoBehaviour
{
	public DCTab activeMarkTab;
	public Text shieldCostText;
	public Text spreadCostText;
	public Text bombSpreadCostText;
	public Image[] btnImage;
	public Image[] fillGaugeImage;
	public GameObject[] activeMark;
	public Color deactiveColor;
	public Color activeColor;
	/// <summary>
	/// Seconds after a paid action during which further taps are ignored.
	/// </summary>
	public float coolTime = 0.3f;
	
	int currentSelectArrow;
	AppData ad;
	GameData gd;
	bool isCoolTime;
	
	void OnEnable ()
	{
		if (! StartFlag.isStart) return;
		ad = AppData.Instance;
		currentSelectArrow = 0;
		gd = DataClass.Instance.gameData;
		shieldCostText.text = GetActionCost(1).ToString();
		spreadCostText.text = GetActionCost(2).ToString();
		bombSpreadCostText.text = GetActionCost(3).ToString();
		DataClass.Instance.gameData.OnCoinNumChange.OnAction += UpdateCoin;
		
		UpdateCoin(DataClass.Instance.gameData.CoinNum);
		ChangeSelect(0);
	}
	
	/// <summary>
	/// Maps 1..3 to the AppData cost fields; any other number gives 0.
	/// </summary>
	int GetActionCost (int num)
	{
		switch (num) {
			case 1:		return ad.shieldImmCoinCost;
			case 2:		return ad.spreadImmCoinCost;
			case 3:		return ad.bombSpreadImmCoinCost;
			default:	return 0;
		}
	}

	void OnDisable ()
	{
		if (! StartFlag.isStart) return;
		DataClass.Instance.gameData.OnCoinNumChange.OnAction -= UpdateCoin;
	}
	
	public void ButtonAct_PowArrow (int type)
	{
		// During the cool-down a tap is dropped entirely, without even refreshing the gauges.
		if (isCoolTime) return;
		
		if (gd.CoinNum >= GetActionCost(type)) {
			gd.CoinNum -= GetActionCost(type);
			ChangeSelect(type);
			// The pressed type's gauge reads empty until CoolTimeEnd resets the selection to 0
			// after coolTime seconds.
			isCoolTime = true;
			DCAnimation.AddWaitAnim(gameObject, coolTime, CoolTimeEnd);
			
			switch (type) {
				case 1:		ActionShield();			break;
				case 2:		ActionSpread();			break;
				case 3:		ActionBombSpread();		break;
			}
		}
		UpdateCoin(DataClass.Instance.gameData.CoinNum);
	}
	
	void UpdateCoin (int num)
	{
		for (int i=1;i<4;++i) {
			// Uses the local selection, so the pressed button stays marked for the whole
			// cool-down.
			fillGaugeImage[i-1].fillAmount = 1f - (currentSelectArrow == i ? 1f : (float)gd.CoinNum / GetActionCost(i));
			activeMark[i-1].SetActive(fillGaugeImage[i-1].fillAmount <= 0);
			// Buttons whose cost is not yet covered take deactiveColor.
			btnImage[i-1].color = fillGaugeImage[i-1].fillAmount > 0 ? deactiveColor : activeColor;
		}
	}
	
	void ChangeSelect (int num)
	{
		currentSelectArrow = num;
		activeMarkTab.TabSelect(num-1);
	}
	
	void CoolTimeEnd ()
	{
		ChangeSelect(0);
		isCoolTime = false;
		UpdateCoin(gd.CoinNum);
	}
	
	void ActionShield ()
	{
		DCUtility.soundPopAtOrigin("explosion");
		GameControl.Instance.ForceDestroyTarget(20f, 0.15f, PrefabProvider.Instance.GetPrefabObject("ptc-shieldExplo"), 1);
	}
	
	void ActionSpread ()
	{
		// The whole action, including the blast, is skipped when no character instance exists. The
		// coins are already paid by then.
		if (CharControl.Instance != null) {
			DCUtility.soundPopAtOrigin("explosion");
			// A count animation calls RepeatSpreadArrow with its running count.
			DCAnimation.AddCountAnim(gameObject, 0, 5, 5, 1f, RepeatSpreadArrow);
			GameControl.Instance.ForceDestroyTarget(8f, 0.15f, PrefabProvider.Instance.GetPrefabObject("ptc-shieldExplo"), 1);
		}
	}
	
	void ActionBombSpread ()
	{
		DCUtility.soundPopAtOrigin("explosion");
		DCUtility.soundPopAtOrigin("bulletDestroy");
		GameControl.Instance.ForceDestroyTarget(25f, 0.15f, PrefabProvider.Instance.GetPrefabObject("ptc-bombSpreadArray"), 5, 2);
	}
	
	void RepeatSpreadArrow (long num)
	{
		// The first argument grows by 2 per count; for example, a count of 3 gives 26.
		CharControl.Instance.FireArrow(20f + num*2, 4);
	}
}
