/// <summary>
/// One stock puzzle's listing as GameData.getLevelInfo fills it: whether it is open, whether it is
/// completed, and the best balls, score and time.
/// </summary>
public class StockPuzzleDef
{
	public string name;
	public bool available;
	public bool completed;
	public int bestBallc;
	public int bestScore;
	public float bestTime;
}
