using UnityEngine;

/// <summary>
/// Game tuning that the editor held: costs, stage lengths and the in-app item list.
/// </summary>
public class AppData : MonoBehaviour {
	public static AppData Instance;

	public DCCost startGameCost = new DCCost(DCCostType.arrow, 1);
	public DCCost arrowSupplyCost = new DCCost(DCCostType.gem, 10);

	public InAppItemData[] inAppItemData = {
		GemPack("gem_pack_01", 100, 0, 0.99f, 120f),
		GemPack("gem_pack_02", 550, 10, 4.99f, 600f),
		GemPack("gem_pack_03", 1200, 20, 9.99f, 1200f),
		GemPack("gem_pack_04", 2600, 30, 19.99f, 2400f)
	};

	// Coin costs of the arrows of InGameAction (types 1-3: power, spread, bomb)
	public int[] arrowCoinCost = { 0, 30, 50, 80 };
	// Coin costs of InGameActionRunning's actions
	public int shieldImmCoinCost = 50;
	public int spreadImmCoinCost = 80;
	public int bombSpreadImmCoinCost = 120;

	// Length of one stage per DCGameMode (Normal, Running); stage n spans (n-1)*length to n*length.
	public float[] stageLength = { 100f, 200f };
	// Running background speed factor over distance
	public AnimationCurve runningBGSpeed = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1000f, 2f));

	void Awake() {
		Instance = this;
	}

	static InAppItemData GemPack(string sku, int amount, int bonus, float cost, float jpnCost) {
		return new InAppItemData { GPItemID = sku, IOSItemID = sku, inAppAmount = amount, bonus = bonus, cost = cost, jpnCost = jpnCost };
	}

	public float GetStartDistance(int stage, DCGameMode mode) {
		return (stage - 1) * stageLength[(int)mode];
	}

	public float GetGoalDistance(int stage, DCGameMode mode) {
		return stage * stageLength[(int)mode];
	}

	public float GetGameDisatance(int stage, DCGameMode mode) {
		return GetGoalDistance(stage, mode) - GetStartDistance(stage, mode);
	}

	// Type 0 (plain arrow) costs nothing.
	public int GetArrowCoinCost(int type) {
		return type > 0 && type < arrowCoinCost.Length ? arrowCoinCost[type] : 0;
	}

	public InAppItemData GetInAppItemById(string sku) {
		foreach (InAppItemData item in inAppItemData) {
			if (item.GPItemID == sku) return item;
		}
		return null;
	}
}
