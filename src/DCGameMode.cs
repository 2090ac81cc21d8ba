/// <summary>
/// The integer value indexes AppData.stageLength, whose defaults make Normal stages 100 long and
/// Running stages 200.
/// </summary>
public enum DCGameMode {
	Normal,
	Running
}
