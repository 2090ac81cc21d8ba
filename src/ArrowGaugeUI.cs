/*
 * Shows arrow recharge as a row of gauge slots. A fractional charge value grows each frame, and
 * whenever its whole part goes up, the shared remaining-arrow count is raised and a pop effect is
 * placed on that slot. Changes to the remaining count made elsewhere come back through
 * UpdateArrow, which is subscribed in OnEnable and unsubscribed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowGaugeUI : MonoBehaviour {

	public Image[] arrowGauge;
	public GameObject[] arrowActiveGauge;
	/// <summary>
	/// The whole part is the number of full arrows and the fraction is the fill of the next slot,
	/// kept between 0 and 3.
	/// </summary>
	private float arrowNum;
	
	public GameObject arrowPopEffect;

	public float chargingSpeed = 1f;

	void OnEnable () {

		if (!StartFlag.isStart) return;

		arrowNum = 0f;

		DataClass.Instance.gameData.OnRemainArrowChange.OnAction += UpdateArrow;
		UpdateArrow(DataClass.Instance.gameData.RemainArrow);
		arrowPopEffect.SetActive(false);
	}

	void OnDisable () {

		if (!StartFlag.isStart) return;

		DataClass.Instance.gameData.OnRemainArrowChange.OnAction -= UpdateArrow;
	}
	
	/// <summary>
	/// A higher count is taken as is. A lower count keeps the partial charge: with a charge of 2.4
	/// and a new count of 1, arrowNum becomes 1.4. The Update increment also lands here, e.g. 1.02
	/// with count 1, and leaves the charge unchanged.
	/// </summary>
	void UpdateArrow(int num){
		
		//arrow 개수가 늘었을 경우는 무지성 접수
		if (num > arrowNum){
			arrowNum = num;
		}
		//화살 개수가 줄었을 경우 현재 충전량 반영
		else if (num < arrowNum){
			//(소수점 이하의 몇 퍼센트가 남아있나?)
			arrowNum = num + (arrowNum - Mathf.Floor(arrowNum));
		}
	}

	void Update () {
		int oldArrowNum = Mathf.FloorToInt(arrowNum);

		// The charge rises by chargingSpeed per second and stops at 3, so no more than three
		// arrows are ever added this way.
		arrowNum = Mathf.Clamp(arrowNum + chargingSpeed * Time.deltaTime, 0f, 3f);

		int newArrowNum = Mathf.FloorToInt(arrowNum);

		if (newArrowNum > oldArrowNum){
			DataClass.Instance.gameData.RemainArrow++;
			// Switching the effect off and then on restarts it, even if the previous pop is still
			// playing.
			arrowPopEffect.SetActive(false);
			arrowPopEffect.SetActive(true);
			// Uses the new count minus one, so the effect sits on the slot that just filled.
			arrowPopEffect.transform.position = arrowGauge[DataClass.Instance.gameData.RemainArrow - 1].transform.position;
		}

		// Slots below the whole count show their active icon with no fill, the slot at the count
		// shows the fractional fill, and slots above it are empty.
		for (int i=0; i<arrowGauge.Length; i++){
			if (i < newArrowNum){
				arrowActiveGauge[i].SetActive(true);
				arrowGauge[i].fillAmount = 0f;
			}
			else if (newArrowNum == i){
				arrowActiveGauge[i].SetActive(false);
				arrowGauge[i].fillAmount = arrowNum - Mathf.Floor(arrowNum);
			}
			else {
				arrowActiveGauge[i].SetActive(false);
				arrowGauge[i].fillAmount = 0f;
			}
		}

	}
}
