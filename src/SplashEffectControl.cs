/*
 * Runs an expanding area hit. NewEffect creates a GameObject with this component and calls Init,
 * which splits the range growth into steps and collects every HpProperty in the scene. Once the
 * interval has passed, each Update hits the targets within the current range of the
 * CharAnchor-tagged object, then widens the range. After the last step it either restarts for
 * another repeat with fresh targets or destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class SplashEffectControl : MonoBehaviour {

    private int step;
    private int damage;
    private int stepFull;

    private float interval = 0.1f;

    private float intervalRange = 0.5f;

    private int repeat = 1;

    private float startRange;
    private float nextUpdateTime;
    
    private float currentRange = 0;
    private int currentRepeatStep = 0;

    private bool isStart;

    private HpProperty[] hps;

    private List<bool> hitFlag;
    private GameObject csObj;
    private Transform cs;

    private bool isIgnoreVisible;

    public static void NewEffect(Vector3 pos, float duration, int step, float startRange, float endRange, int repeat, int damage, bool isIgnoreVisible)
    {
        GameObject obj = new GameObject("splashEffect");
        obj.transform.position = pos;
        SplashEffectControl ctl = obj.AddComponent<SplashEffectControl>();
        ctl.Init(duration, step, startRange, endRange, repeat, damage, isIgnoreVisible);
    }


    /// <summary>
    /// Disabling stops the ticks, and they do not resume until Init runs again.
    /// </summary>
    void OnDisable()
    {
        isStart = false;
    }

    public void Init (float duration, int step, float startRange, float endRange, int repeat, int damage, bool isIgnoreVisible)
    {
        this.startRange = startRange;
        this.stepFull = step;
        this.step = step;
        this.damage = damage;
        this.repeat = repeat;
        this.isIgnoreVisible = isIgnoreVisible;
        currentRepeatStep = 0;
        // The range grows linearly per tick. With duration 1, step 5 and ranges 0 to 10, a tick
        // runs every 0.2 s and the range grows by 2 each time.
        interval = duration / step;
        intervalRange = (endRange - startRange) / step;
        currentRange = startRange;

        GetTarget();
        // Ranges are measured from this tagged object, not from the effect's own position, and
        // without it no target is hit.
        csObj = GameObject.FindGameObjectWithTag("CharAnchor");
        if (csObj != null)
            cs = csObj.transform;

        // A next time of zero makes the first tick run on the first Update.
        this.nextUpdateTime = 0;
        this.isStart = true;
	}

    void GetTarget ()
    {
        hps = FindObjectsOfType<HpProperty>();
        if (hps != null)
        {
            // hitFlag parallels hps by index, so each target is struck at most once per repeat.
            if (hitFlag == null)
                hitFlag = new List<bool>();
            else
                hitFlag.Clear();
            for (int n = 0; n < hps.Length; n++)
            {
                hitFlag.Add(false);
            }
        }
    }

    public void ForceDestroyTarget(float range, int damage = 0)
    {
        if (cs != null && hps != null)
        {
            for (int n = 0; n < hps.Length; n++)
            {
                if (!hitFlag[n] && Vector3.Distance(cs.position, hps[n].transform.position) < range)
                {
                    // A damage of zero kills outright through ForcedDie; otherwise DealDamage is
                    // called with the damage and 1.
                    if (damage == 0)
                        hps[n].ForcedDie(isIgnoreVisible);
                    else
                        hps[n].DealDamage(damage, 1, isIgnoreVisible);

                    hitFlag[n] = true;
                }
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (!isStart)
            return;

        if (Time.time > nextUpdateTime)
        {
            ForceDestroyTarget(currentRange, damage);


            nextUpdateTime = Time.time + interval;
            currentRange += intervalRange;
            // Because step is checked before it is decremented, a repeat has stepFull + 1 ticks
            // and the range runs from startRange up to endRange inclusive: 0, 2, 4, 6, 8, 10 in
            // the example above.
            if (step <= 0)
            {
                currentRepeatStep++;
                if (currentRepeatStep >= repeat)
                {
                    isStart = false;
                    Destroy(gameObject);
                }
                else
                {
                    // A new repeat finds the targets again and clears the hit flags, so objects
                    // hit earlier can be hit again.
                    GetTarget();
                    currentRange = startRange;
                    step = stepFull;
                }
            }
            else
            {
                step--;
            }
        }
    }
}
