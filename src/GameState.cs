// Values of GameData.GameState: 0 preparing, 1 playing, 2 suspended.
public class GameState {
	public const int GAME = 1;
}
