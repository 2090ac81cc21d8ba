using UnityEngine;

/// <summary>
/// Target health, damage reaction and coin drop; currentHp is reset each time the pooled object is
/// enabled.
/// </summary>
public class HpProperty : MonoBehaviour {

	public int fullHp;
	public TextMesh hpText;
	public int rewardNum;
	//엄밀히 말하면 코인 프로프랩이 더 좋은데 같은 리소스 스폰, 디스폰 성능 개선을 위해 GameObject로 합니다. 
	public GameObject coinPrefab;
	public Renderer render;
	public GameObject destroyPtc;
	public string damageSound;
	public string destroySound;
	
	private Animator anim;
	private int currentHp;
	private int maxSpawnCoin = 2;

	void Awake(){
		anim = GetComponent<Animator>();
	}

	void OnEnable () {
		currentHp = fullHp;
		if (hpText != null)
			hpText.text = currentHp.ToString();
	}

	/// <summary>
	/// Returns true when the target is or becomes destroyed; multiply scales the coin reward only,
	/// not the damage.
	/// </summary>
	public bool DealDamage(int damage, int multiply = 1, bool isIgnoreVisible = false){

		
		
		//큐브의 상태가 이미 파괴된 상태라면 피해를 가하지 않고 리턴
		if (currentHp <= 0) return true;
		
		//큐브의 상태가 Visible 하지 않고 아예 숨겨진 상태면 피해를 가하지 않고 리턴
		if (!render.isVisible && !isIgnoreVisible) return false;
		
		//큐브가 피해를 받는 단계
		currentHp -= damage;
		
		//hp가 음수가 되지 않도록 보정
		currentHp = Mathf.Max(currentHp, 0);

		if (hpText != null)
			hpText.text = currentHp.ToString();

		//체력을 확인하여 처리
		if (currentHp <= 0){
			
			DCUtility.soundPopAtOrigin(destroySound);
			PoolManagerUtility.Spawn("", destroyPtc, transform.position, Quaternion.identity, null);

			// At most maxSpawnCoin coins are spawned one by one, each keeping the prefab's own
			// coinNum.
			for (int i=0; i<Mathf.Min(maxSpawnCoin, rewardNum * multiply); i++){
				PoolManagerUtility.Spawn("", coinPrefab, transform.position, Quaternion.identity, null);
			}
			
			// Any reward beyond that goes into one extra coin carrying the rest; reward 3 with
			// multiply 2 gives two plain coins plus one worth 4.
			if (rewardNum * multiply > maxSpawnCoin){
				CoinProperty coin = PoolManagerUtility.Spawn("", coinPrefab, transform.position, Quaternion.identity, null).GetComponent<CoinProperty>();
				coin.coinNum = rewardNum * multiply - maxSpawnCoin;
			}
			
			// Despawning comes last, after the effects and coins are placed at this position.
			PoolManagerUtility.DespawnToParent("", transform);
			return true;
		}
		
		DCUtility.soundPopAtOrigin(damageSound);
		anim.Play ("damage", 0, 0f);
		
		return false;
		
	}
	
	
	/// <summary>
	/// Kills without damage and without the multiplier; the visibility rule matches DealDamage.
	/// </summary>
	public void ForcedDie(bool isIgnoreVisible = false){
		
		//큐브의 상태가 이미 파괴된 상태라면 피해를 가하지 않고 리턴
		if (currentHp <= 0) return;
		
		//큐브의 상태가 Visible 하지 않고 아예 숨겨진 상태면 피해를 가하지 않고 리턴
		if (!render.isVisible && !isIgnoreVisible) return;
		
		
		currentHp = 0;

		DCUtility.soundPopAtOrigin(destroySound);
		PoolManagerUtility.Spawn("", destroyPtc, transform.position, Quaternion.identity, null);
		
		for (int i=0; i<Mathf.Min(maxSpawnCoin, rewardNum); i++){
			PoolManagerUtility.Spawn("", coinPrefab, transform.position, Quaternion.identity, null);
		}

		if (rewardNum > maxSpawnCoin){
			CoinProperty coin = PoolManagerUtility.Spawn("", coinPrefab, transform.position, Quaternion.identity, null).GetComponent<CoinProperty>();
			coin.coinNum = rewardNum - maxSpawnCoin;
		}

		// The tag is cleared so lookups by "Target" skip this object until a spawner tags it
		// again.
		tag = "Untagged";
		PoolManagerUtility.DespawnToParent("", transform);

	}
}
