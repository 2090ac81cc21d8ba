using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The achievements and their progress this session. Each chain reveals its next achievement
/// when one unlocks; all but the first of a chain start hidden. Every goal is one step: the
/// callers increase an achievement once, when its threshold is crossed.
/// </summary>
public class DCAchievementManager : MonoBehaviour {
	public static DCAchievementManager Instance;

	static readonly string[][] chains = {
		new[] { "getCoin500", "getCoin1000" },
		new[] { "arrive100m", "arrive200m", "arrive300m", "arrive500m", "arrive1000m" },
		new[] { "gamePlay10times", "gamePlay100times" },
		new[] { "boost5Times", "boost50Times", "boost100Times" },
		new[] { "recovery10Times", "recovery50Times", "recovery100Times" },
		new[] { "collectAllBg" },
		new[] { "collectAllChar" }
	};

	Dictionary<string, DCAchievementEntity> byId = new Dictionary<string, DCAchievementEntity>();
	Dictionary<string, DCAchievementEntity> byName = new Dictionary<string, DCAchievementEntity>();

	void Awake() {
		if (Instance != null) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		foreach (string[] chain in chains) {
			for (int i = 0; i < chain.Length; i++) {
				var original = new DCAchievementOriginal(chain[i], i + 1 < chain.Length ? chain[i + 1] : null);
				var entity = new DCAchievementEntity(original, i > 0);
				byId.Add(original.achieveGPG, entity);
				byName.Add(original.name, entity);
			}
		}
	}

	public DCAchievementEntity GetAchieveEntity(string googlePlayId) {
		DCAchievementEntity entity;
		return googlePlayId != null && byId.TryGetValue(googlePlayId, out entity) ? entity : null;
	}

	public DCAchievementEntity GetAchieveEntityByName(string name) {
		DCAchievementEntity entity;
		return byName.TryGetValue(name, out entity) ? entity : null;
	}
}
