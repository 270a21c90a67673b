using UnityEngine;

/// <summary>
/// The player's saved values, kept in PlayerPrefs; saveData writes them to disk.
/// </summary>
public static class GameData
{
	public static int numberOfLevels = 20;

	public static float getPlayerFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public static int getPlayerInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	// Sfx, music and the aim guide are on until the player turns them off.
	public static bool getSfx() { return getPlayerInt("sfx", 1) == 1; }
	public static bool getMusic() { return getPlayerInt("music", 1) == 1; }
	public static bool getAimTracker() { return getPlayerInt("aim_tracker", 1) == 1; }
	public static void setSfx(bool on) { PlayerPrefs.SetInt("sfx", on ? 1 : 0); }
	public static void setMusic(bool on) { PlayerPrefs.SetInt("music", on ? 1 : 0); }
	public static void setAimTracker(bool on) { PlayerPrefs.SetInt("aim_tracker", on ? 1 : 0); }

	public static int getLastArcadeCount() { return getPlayerInt("last_arcade_count", 4); }
	public static int getLastArcadeDiff() { return getPlayerInt("last_arcade_diff", 1); }
	public static int getLastArcadeLength() { return getPlayerInt("last_arcade_length", 0); }
	public static void setLastArcadeCount(int count) { PlayerPrefs.SetInt("last_arcade_count", count); }
	public static void setLastArcadeDiff(int diff) { PlayerPrefs.SetInt("last_arcade_diff", diff); }
	public static void setLastArcadeLength(int length) { PlayerPrefs.SetInt("last_arcade_length", length); }

	public static void saveData()
	{
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Level 1 is always available; each later level opens when the one before it is completed.
	/// The name keeps the seven-character prefix "Puzzle " that cmdLoadPuzzle cuts off.
	/// </summary>
	public static StockPuzzleDef getLevelInfo(int level)
	{
		StockPuzzleDef spd = new StockPuzzleDef();
		spd.name = "Puzzle " + level;
		spd.completed = isCompleted(level);
		spd.available = level == 1 || isCompleted(level - 1);
		spd.bestBallc = getPlayerInt("puzzle_" + level + "_best_balls", 0);
		spd.bestScore = getPlayerInt("puzzle_" + level + "_best_score", 0);
		spd.bestTime = getPlayerFloat("puzzle_" + level + "_best_time", 0);
		return spd;
	}

	static bool isCompleted(int level)
	{
		return getPlayerInt("puzzle_" + level + "_completed", 0) == 1;
	}
}
