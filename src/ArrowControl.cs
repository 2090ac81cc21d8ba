/*
 * Applies an arrow's hit to tagged targets: damage goes through each target's HpProperty, or
 * removes the target outright when it has none, and each kill awards score that grows with every
 * kill in the same flight. Arrows with a splash range, and any destroyed target carrying
 * BombProperty, damage every tagged object within range, so bombs can chain. The hitObj list,
 * cleared in OnEnable, keeps one arrow from hitting any object twice, even across chained
 * splashes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArrowControl : MonoBehaviour
{
    /// <summary>
    /// Kills made by this arrow since it was enabled; the nth kill scores n times the score
    /// multiplier.
    /// </summary>
    private int getTargetCount;

    public float bombSplashRange;
    private float currentSplashRange;

    public int damage;
    public bool dmgEffectByBoost = false;

    private int realDamage;

    private float defaultXsize;
    private float defaultXcenter;

    public BoxCollider2D hitArea;

	private List<GameObject> hitObj;

	void Awake()
	{
		if (hitObj == null) hitObj = new List<GameObject>();
		defaultXsize = hitArea.size.x;
		defaultXcenter = hitArea.center.x;
	} 

	/// <summary>
	/// Width is scaled from the size read in Awake, clamped to 0..1; a default of 2 and a size of
	/// 0.5 give 1.
	/// </summary>
	public void SetHitAreaSize(float size = 1)
	{
		size = Mathf.Clamp01(size);
		hitArea.size = new Vector2(defaultXsize * size , hitArea.size.y);
	}
	
	void OnEnable()
    {
		hitObj.Clear();

        getTargetCount = 0;
        currentSplashRange = bombSplashRange;
        // The boost value is truncated before it multiplies, so damage 5 with an option of 2.7
        // deals 10.
        if (dmgEffectByBoost && DataClass.Instance.gameData.GetOptionValue(BoostOption.Option.ArrowDamage) > 0f)
        {
            realDamage = damage * ((int)DataClass.Instance.gameData.GetOptionValue(BoostOption.Option.ArrowDamage));
        }
        else
        {
            realDamage = damage;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Target")
        {
            DealDamage(other.gameObject);
        }
    }

    void DealDamage(GameObject obj)
    {
		if (hitObj.Contains(obj) || obj.tag != "Target")
			return;
		
		hitObj.Add(obj);

        HpProperty targetHp = obj.GetComponent<HpProperty>();
        Vector3 targetPos = obj.transform.position;
        if (targetHp == null)
        {
            DestroyTarget(obj);
        }
        else
        {
            // Passes the ordinal this kill would have, which is kills so far plus one; when it
            // returns true the target is removed.
            bool isExecute = targetHp.DealDamage(realDamage, getTargetCount+1, false);
            if (isExecute)
            {
                DestroyTarget(obj);
            }
        }

        // A bombing arrow is returned to the pool after its first contact, then splashes around
        // the target position captured before any removal.
        if (bombSplashRange > 0)
        {
            DCUtility.soundPopAtOrigin("explosion");
            PoolManagerUtility.Spawn(string.Empty, PrefabProvider.Instance.GetPrefabObject("ptc-explo"), transform.position, Quaternion.identity);
            PoolManagerUtility.Despawn(string.Empty, transform);
            SplashDamage(targetPos, bombSplashRange, realDamage);
        }        
    }

    void SplashDamage(Vector3 centerPos, float range, int damge)
    {
        GameObject[] targetList = GameObject.FindGameObjectsWithTag("Target");
        if (targetList != null)
        {
            for (int i = 0; i < targetList.Length; i++)
            {
                GameObject target = targetList[i];
                if (Vector3.Distance(centerPos, target.transform.position) <= range)
                {
					if (hitObj.Contains(target) ||   targetList[i].tag != "Target")
						continue;
					
					hitObj.Add(target);

                    HpProperty targetHp = target.GetComponent<HpProperty>();
                    if (targetHp == null)
                    {
                        DestroyTarget(target);
                    }
                    else
                    {
                        bool isExecute = targetHp.DealDamage(damge, (getTargetCount + 1), false);
                        if (isExecute)
                        {
                            DestroyTarget(target);
                        }
                    }
                }
            }
        }
    }

    void DestroyTarget(GameObject obj)
    {
        BombProperty targetBomb = obj.GetComponent<BombProperty>();
        Vector3 targetLastPos = obj.transform.position;

        // Counted before scoring, so with multiplier 2 three kills add 2, 4 and 6.
        getTargetCount++;
        DataClass.Instance.gameData.Score += getTargetCount * (DataClass.Instance.gameData.gameMode == DCGameMode.Running ? DataClass.Instance.userData.ScoreRunningMultiplier : DataClass.Instance.userData.ScoreMultiplier);
        Vector3 xPos = obj.transform.position;
        // Instead of being destroyed, the target is untagged so FindGameObjectsWithTag and the tag
        // checks skip it, and it is parked far off-screen.
        obj.tag = "Untagged";
        obj.transform.position = Vector3.one * 10000f;

        if (targetBomb != null)
        {
            SplashDamage(xPos, targetBomb.splashRange, targetBomb.splashDamage);
        }
    }    
}
