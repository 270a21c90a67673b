/*
 * Periodically swaps a random child of ballsObject to sprite 11 for half a second, then restores
 * that ball's colour sprite. The single countdown curDelay times both the wait between blinks and
 * the blink itself, and runBlink can pause it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Blinker : MonoBehaviour {
	public GameObject ballsObject;
    [HideInInspector]
    public bool runBlink = true;
	
	private bool inblink = false;
	private float curDelay = 0;
	private float timeBetweenBlink = 4f;
	private float timeOfBlink = .5f;
	private float blinkChance = .9f;
	private BaseBall bb;
	
	
	
	// Use this for initialization
	void Start () {
		curDelay = timeBetweenBlink;
	}
	// Update is called once per frame
	void Update () {
        if (!runBlink) {
            return;
        }

		curDelay -= Time.deltaTime;
		if (inblink) {
			//is in blink 
			if(curDelay <= 0) {
				undoBlink();
			}
		}
		else {
			//not in blink, see if should do blink
			if(curDelay <= 0 && Random.value > blinkChance) {
				doBlink();
			}
		}


	}
	/// <summary>
	/// Sets the blink state and its 0.5 second timer before looking for a ball, so undoBlink still
	/// runs on schedule when no ball is found.
	/// </summary>
	public void doBlink() {
		inblink = true;
		curDelay = timeOfBlink;
		GameObject child = getRandomChild ();
		if (child == null) {
			return;		
		}
		bb = child.GetComponent<BaseBall>();
		if(bb == null) {
			return;
		}
		bb.setSprite(11);
	}
	public void undoBlink() {
		inblink = false;
		curDelay = timeBetweenBlink;
		if (bb == null) {
			return;
		}
		bb.setSprite (bb.Color);
	}
	public GameObject getRandomChild(){
		var list = new List<GameObject>();
		foreach (Transform t in ballsObject.transform)
		{
			list.Add(t.gameObject);
		}
		if (list.Count == 0) {
			return null;	
		}
		return list[Random.Range(0,list.Count)];
	}
}
