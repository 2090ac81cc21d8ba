// An achievement as the table defines it. goalStep is replaced by the services' total steps
// once they are loaded.
public class DCAchievementOriginal {
	public string name;
	public string achieveGPG;			// the game services' id
	public double goalStep = 1;
	public string chainedAcheveGPG;		// revealed when this one unlocks

	public DCAchievementOriginal(string name, string chainedName) {
		this.name = name;
		achieveGPG = "ACHIEVEMENT_ID_" + name;
		if (chainedName != null) chainedAcheveGPG = "ACHIEVEMENT_ID_" + chainedName;
	}
}
