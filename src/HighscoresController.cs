/*
 * Shows the player's saved statistics as two aligned text columns, with labels on the left and
 * values on the right, built once when the scene starts; Escape or cmdBack loads the "start"
 * scene. loadStats reads counters from GameData, adds rows through statRow to two strings, then
 * puts both strings into the Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighscoresController : MonoBehaviour
{
	int scoresId;

	public Text statLeftText;
	public Text statRightText;

	/// <summary>
	/// These start empty and are only appended to, so running loadStats a second time would repeat
	/// every row.
	/// </summary>
	string statLeft = string.Empty;
	string statRight = string.Empty;

	// Use this for initialization
	void Start ()
	{
		loadStats ();
		loadHighscores ();
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			cmdBack ();
		}
	}

	public void cmdBack ()
	{
		Application.LoadLevel ("start");
	}

	public void cmdLeft ()
	{
	}

	public void cmdRight ()
	{
	}

	void loadStats ()
	{
		float gamesPlayed = GameData.getPlayerFloat ("stat_games_played", 0);
		float gamesPlayedWon = GameData.getPlayerFloat ("stat_games_played_won", 0);
		float gamesPlayedLost = GameData.getPlayerFloat ("stat_games_played_lost", 0);

		float gamesPlayedPercent = 0;
		// This guard avoids dividing by zero when no games are recorded; for example, 7 wins out
		// of 9 games gives floor(77.7) = 77.
		if (gamesPlayed > 0) {
			gamesPlayedPercent = Mathf.Floor(gamesPlayedWon / gamesPlayed * 100);
		}

		int ballsShot = GameData.getPlayerInt ("stat_balls_shot", 0);

		int comboBiggest = GameData.getPlayerInt ("stat_arcade_biggest_combo", 0);
		// Indices 0 to 3 feed the Easy, Normal, Hard and Insane rows below.
		int highscore0 = GameData.getPlayerInt ("stat_arcade_highscore_0", 0);
		int highscore1 = GameData.getPlayerInt ("stat_arcade_highscore_1", 0);
		int highscore2 = GameData.getPlayerInt ("stat_arcade_highscore_2", 0);
		int highscore3 = GameData.getPlayerInt ("stat_arcade_highscore_3", 0);

		statRow ("Games", string.Empty);
		statRow ("\tPlayed:", gamesPlayed.ToString());
		statRow ("\tWon:", gamesPlayedWon.ToString());
		statRow ("\tLost:", gamesPlayedLost.ToString());
		statRow ("\tPercent", string.Format("{0}%", gamesPlayedPercent));
		// Blank rows still add a line to both columns, which keeps labels and values side by side.
		statRow (string.Empty, string.Empty);
		statRow ("Balls Shot:", ballsShot.ToString());
		statRow (string.Empty, string.Empty);
		statRow ("Arcade", string.Empty);
		statRow ("\tEasy:", highscore0.ToString());
		statRow ("\tNormal:", highscore1.ToString());
		statRow ("\tHard:", highscore2.ToString());
		statRow ("\tInsane:", highscore3.ToString());

		statLeftText.text = statLeft;
		statRightText.text = statRight;
	}

	/// <summary>
	/// Each call adds exactly one line to each column, which is what keeps a label level with its
	/// value.
	/// </summary>
	void statRow (string left, string right)
	{
		statLeft += left + "\n";
		statRight += right + "\n";
	}

	void loadHighscores ()
	{
	}
}
