/*
 * Counts down to the next midnight on a shifted clock, which is local time minus
 * DataClass.timeDiffToPDT. The text and an optional gauge are refreshed at most once per
 * updateInterval of real time. The gauge's x scale grows as the day passes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeftTimeToPDTUI : MonoBehaviour
{
	public Text leftTimeText;
	public Transform leftTimeGauge;
	public float updateInterval;
	
	float nextUpdateTime;
	System.DateTime zeroTime;
	System.DateTime pdtTime;
	/// <summary>
	/// Seconds in a day (86400).
	/// </summary>
	float fullTimeOf24 = 60 * 60 * 24;
	
	void OnEnable ()
	{
		if (DataClass.Instance == null)	return;
		
		// Setting the next update to now makes the first Update refresh at once.
		nextUpdateTime = Time.realtimeSinceStartup;
		leftTimeText.text = "-";
		if (leftTimeGauge != null)
			leftTimeGauge.localScale = Vector3.one;
		
		pdtTime = System.DateTime.Now - DataClass.Instance.timeDiffToPDT;
		zeroTime = new System.DateTime(pdtTime.Year, pdtTime.Month, pdtTime.Day).AddDays(1);
	}
	
	void OnDisable ()
	{
	}
	
	void Update ()
	{
		if (Time.realtimeSinceStartup >= nextUpdateTime) {
			nextUpdateTime = Time.realtimeSinceStartup + updateInterval;
			pdtTime = System.DateTime.Now - DataClass.Instance.timeDiffToPDT;
			
			// calculation
			var tempTime = (float)(zeroTime - pdtTime).TotalSeconds;
			// Once the shifted clock passes the stored midnight, the remaining time turns
			// negative, so the target moves on to the following midnight.
			if (tempTime < 0 || tempTime >= fullTimeOf24) {
				zeroTime = new System.DateTime(pdtTime.Year, pdtTime.Month, pdtTime.Day).AddDays(1);
				tempTime = (float)(zeroTime - pdtTime).TotalSeconds;
			}
			
			// Above an hour the format is h:mm:ss; for example, 3725 s gives 1:02:05. Otherwise it
			// is mm:ss.
			if (tempTime > 3600)
				leftTimeText.text = string.Format("{0}:{1:00}:{2:00}", Mathf.FloorToInt(tempTime/3600), Mathf.FloorToInt(tempTime/60)%60, Mathf.FloorToInt(tempTime%60));
			else
				leftTimeText.text = string.Format("{0:00}:{1:00}", Mathf.FloorToInt(tempTime/60)%60, Mathf.FloorToInt(tempTime%60));
			
			// set UI
			if (leftTimeGauge != null)
				leftTimeGauge.localScale = new Vector3((fullTimeOf24 - tempTime)/fullTimeOf24, 1, 1);
		}
	}
}
