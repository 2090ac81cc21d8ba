// The names double as sprite names (GetSprite(cost.type.ToString())).
public enum DCCostType {
	gem,
	arrow,
	free,
	notAvailable
}
