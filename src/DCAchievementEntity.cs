// An achievement's progress.
public class DCAchievementEntity {
	public bool isComplete;
	public bool isHidden;
	public double currentStep;

	DCAchievementOriginal original;

	public DCAchievementEntity(DCAchievementOriginal original, bool isHidden) {
		this.original = original;
		this.isHidden = isHidden;
	}

	public DCAchievementOriginal GetOriginal() {
		return original;
	}

	/// <summary>
	/// Counts towards the goal and completes at it. When signed in, the services get the steps of
	/// a stepped achievement or the unlock of a one-shot one.
	/// </summary>
	public void Increase(double amount = 1) {
		if (isComplete) return;
		currentStep = System.Math.Min(currentStep + amount, original.goalStep);
		isComplete = currentStep >= original.goalStep;
		if (isComplete) isHidden = false;
		if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED) return;
		if (original.goalStep > 1) {
			GooglePlayManager.instance.IncrementAchievementById(original.achieveGPG, (int)amount);
		} else if (isComplete) {
			GooglePlayManager.instance.UnlockAchievementById(original.achieveGPG);
		}
	}
}
