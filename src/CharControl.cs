using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The playable character. Once Init has run, and while the game is on with hearts left, the
/// player's touch aims and shoots: a press shows the ClickPoint there, dragging pulls back like a
/// bowstring (the shot flies opposite the drag, power is the drag length over maxDrag world units)
/// and the release shoots when the power is at least minPower. arrowPrefabs is indexed by arrow type
/// (0 plain, 1 power, 2 spread, 3 bomb, 4 the running spread); a missing entry uses type 0. It also
/// takes the coins that fly into its collider.
/// </summary>
public class CharControl : MonoBehaviour {
	public static CharControl Instance;

	public Animator charAnim;
	public GameObject[] arrowPrefabs;
	// A child, or else the prefab "clickPoint" from PrefabProvider is instanced on the first press.
	public ClickPoint clickPoint;
	public Vector3 shotOffset = new Vector3(0f, 1f, 0f);
	public float maxDrag = 3f;
	public float minPower = 0.1f;
	public float minSpeed = 10f;
	public float maxSpeed = 25f;
	public float spreadAngle = 10f;
	// Arrows farther than this from the character go back to the pool.
	public float arrowRange = 40f;
	[HideInNormalInspector] public bool isInited;

	bool isAiming;
	Vector3 touchStart;
	float aimAngle;
	float aimPower;
	List<Transform> flying = new List<Transform>();

	void Awake() {
		Instance = this;
		if (charAnim == null) charAnim = GetComponent<Animator>();
	}

	void OnDestroy() {
		if (Instance == this) Instance = null;
	}

	public void Init() {
		Instance = this;
		isInited = true;
	}

	void Update() {
		for (int i = flying.Count - 1; i >= 0; i--) {
			Transform t = flying[i];
			if (t == null || !t.gameObject.activeSelf) {
				flying.RemoveAt(i);
			} else if (Vector3.Distance(t.position, transform.position) > arrowRange) {
				flying.RemoveAt(i);
				PoolManagerUtility.Despawn("", t);
			}
		}

		GameData gd = DataClass.Instance != null ? DataClass.Instance.gameData : null;
		if (!isInited || gd == null || !gd.isInGame || gd.HeartNum <= 0 || Input.touchCount == 0) {
			StopAim();
			return;
		}
		Touch touch = Input.touches[0];
		Vector3 pos = ToWorld(touch.position);
		switch (touch.phase) {
		case TouchPhase.Began:
			StartAim(pos);
			break;
		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			if (isAiming) Aim(pos);
			break;
		case TouchPhase.Ended:
			if (isAiming) {
				Aim(pos);
				StopAim();
				if (aimPower >= minPower) Shoot(gd);
			}
			break;
		default:
			StopAim();
			break;
		}
	}

	static Vector3 ToWorld(Vector2 screenPos) {
		Vector3 pos = Camera.main != null ? Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0f)) : (Vector3)screenPos;
		pos.z = 0f;
		return pos;
	}

	void StartAim(Vector3 pos) {
		isAiming = true;
		touchStart = pos;
		aimPower = 0f;
		if (clickPoint == null && PrefabProvider.Instance != null) {
			GameObject prefab = PrefabProvider.Instance.GetPrefabObject("clickPoint");
			if (prefab != null) clickPoint = (Instantiate(prefab) as GameObject).GetComponent<ClickPoint>();
		}
		if (clickPoint != null) {
			clickPoint.transform.position = pos;
			clickPoint.gameObject.SetActive(true);
			clickPoint.Init(0f, 0f);
		}
	}

	void Aim(Vector3 pos) {
		Vector3 drag = touchStart - pos;
		aimPower = Mathf.Clamp01(drag.magnitude / maxDrag);
		aimAngle = Mathf.Atan2(drag.y, drag.x) * Mathf.Rad2Deg;
		if (clickPoint != null) clickPoint.Init(aimAngle, aimPower);
	}

	void StopAim() {
		isAiming = false;
		if (clickPoint != null) clickPoint.gameObject.SetActive(false);
	}

	/// <summary>
	/// Uses one RemainArrow (none left: no shot), counts the shot and fires the selected type; a
	/// special type (bought in InGameAction) is spent by the shot and the selection goes back to 0.
	/// The spread type fires two more arrows spreadAngle to each side.
	/// </summary>
	void Shoot(GameData gd) {
		if (gd.RemainArrow <= 0) return;
		gd.RemainArrow--;
		gd.ShotCount++;
		int type = gd.SelectedArrowType;
		float speed = Mathf.Lerp(minSpeed, maxSpeed, aimPower);
		Launch(aimAngle, speed, type);
		if (type == 2) {
			Launch(aimAngle - spreadAngle, speed, type);
			Launch(aimAngle + spreadAngle, speed, type);
		}
		if (type != 0) gd.SelectedArrowType = 0;
		gd.OnArrowShot.doAction();
	}

	/// <summary>
	/// One arrow of the type at the angle (degrees from the right, counterclockwise) at full
	/// speed, without using a RemainArrow.
	/// </summary>
	public void FireArrow(float angle, int arrowType) {
		Launch(angle, maxSpeed, arrowType);
	}

	void Launch(float angle, float speed, int type) {
		GameObject prefab = type >= 0 && type < arrowPrefabs.Length && arrowPrefabs[type] != null ? arrowPrefabs[type] : (arrowPrefabs.Length > 0 ? arrowPrefabs[0] : null);
		Transform arrow = PoolManagerUtility.Spawn("", prefab, transform.position + shotOffset, Quaternion.identity);
		if (arrow == null) return;
		float rad = angle * Mathf.Deg2Rad;
		Rigidbody2D body = arrow.GetComponent<Rigidbody2D>();
		if (body != null) body.velocity = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * speed;
		flying.Add(arrow);
	}

	void OnTriggerEnter2D(Collider2D other) {
		CoinProperty coin = other.GetComponent<CoinProperty>();
		if (coin == null || DataClass.Instance == null) return;
		// Read before the despawn, whose OnDisable resets coinNum.
		DataClass.Instance.gameData.CoinNum += coin.coinNum;
		PoolManagerUtility.Despawn("", other.transform);
	}
}
