/// <summary>
/// A player's hints: how many of each are left, and the turn each was last used at (-1: not yet).
/// </summary>
public class Player {
	public int hintCountAvailable = 3;
	public int hintCountDangerous = 3;
	public int hintCountAutoMove = 3;

	public int hintAvailableUsedAt = -1;
	public int hintDangerousUsedAt = -1;
	public int hintAutoMoveUsedAt = -1;
}
