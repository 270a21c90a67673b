/*
 * Plays the feedback for a matched shot: pops every matched ball, scatters emoji for surplus
 * dropped balls, queues a score notification and a bounce notification, and spawns the stars
 * object at starsPos. Matched relies on Start having cached the notification manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatchedEffect : GameObj {
	public GameObject prefabWowText;
	public GameObject prefabWowEmoji;
	public GameObject stars;
	public Vector3 starsPos = new Vector3(0,10 ,0);

	private NotifManager notifManager; 
	
	public void Start () {
		notifManager = NotifManager.Instance;
	}
	public void Matched(ShotInfo shot,List<BaseBall> matched){

		PopEffect (shot,matched);


		//notif
		GameNotif gn = new GameNotif();
		gn.message = Utility.formatNumber(shot.score);
		notifManager.AddNotif(gn);
		if (shot.wallBounces > 0) {
			GameNotif gn2 = new GameNotif();
			gn2.message = "Bounce shot +10";
			notifManager.AddNotif(gn2);
		}
		Instantiate (stars, starsPos, Quaternion.identity);
		
	}
	//test pop effect
	public void PopEffect(ShotInfo shot, List<BaseBall> matched){
		int bMatched = matched.Count;
		List<Vector3> positions = new List<Vector3>();
		//pop balls 
		for ( int i = 0 ; i < bMatched ; i++) {
			BaseBall matchedBall = matched[i];
			matchedBall.doPop();
			positions.Add(matchedBall.transform.position);
		}
		
		//add emoji for each dropped
		int bNotMatched = shot.ballsDropped - shot.ballsMatched;
		if ( bNotMatched > 1 ) {
			for ( int i = 0 ; i < bNotMatched ; i++) {
				// Each emoji starts at a randomly chosen popped ball's position, shifted one unit
				// down in z.
				Vector3 randPos = positions[Random.Range(0,positions.Count)];
               
				randPos.z--;
				
				GameObject wowEmojiGO = prefabWowEmoji.Spawn(randPos);
				
				wowEmoji wowemoji = wowEmojiGO.GetComponent<wowEmoji>();
				int randSprite = -1;
				// Rerolls until the id is in 0 to 18 and is neither 3 nor 17.
				while (randSprite == -1 || randSprite == 3 || randSprite == 17) {
					randSprite = Random.Range(0,19);
				}
					
				wowemoji.setSprite(randSprite);
				wowemoji.doPop();
			}
			
			
		}
	}
	
}	
