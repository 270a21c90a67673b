/*
 * Holds one shot's results, such as bounces, matched and dropped counts and score; ToString prints
 * only the two counts.
 */
using UnityEngine;

public struct ShotInfo {
	public int ballType;
	public float shotAngle;
	public int wallBounces;
	public int ballsMatched;
	public int ballsDropped;
	public int typesCleared;
	public int score;

	public bool clearGame;

	public override string ToString ()
	{		
		return string.Format(
				"ShotInfo:\n matched:{0}\n dropped:{1}",ballsMatched,ballsDropped);
	}
	
}
