/// <summary>
/// Has no named members, so each value comes only from a cast, zero by default.
/// </summary>
public enum DCControlType {
}
