/*
 * Launches a pooled emoji sprite with a random force, gives it one reflected bounce once it falls
 * to y -1.5, and recycles it once it drops below y -5.
 */
using UnityEngine;

public class wowEmoji : MonoBehaviour {
	private bool falling = false;
	private bool bounced = false;
	private tk2dSprite sprite;
	
	private float fallSpeed = 4f;
	
	/// <summary>
	/// Runs on each reuse from the pool, keeping the emoji frozen with its collider on until doPop.
	/// </summary>
	void OnEnable(){
		sprite = GetComponent<tk2dSprite>();
		falling = false;
		GetComponent<Rigidbody2D> ().isKinematic = true;
		GetComponent<Collider2D>().enabled = true;
	}
	
	public void doPop(){
		falling = true;
		GetComponent<Rigidbody2D>().isKinematic = false;
		Vector3 pos = transform.position;
		pos.z -= .1f;
		transform.position = pos;
		Vector2 popVel = new Vector2 ();
		// Horizontal force is up to twice fallSpeed either way; vertical is fallSpeed times a
		// value from 1 to 6, giving 4 to 24.
		popVel.x = 2 * Random.Range (-fallSpeed, fallSpeed);
		popVel.y = fallSpeed*Random.Range(1, fallSpeed*1.5f);
		GetComponent<Rigidbody2D>().AddForce (popVel);
		GetComponent<Collider2D>().enabled = false;
	}		
	// Update is called once per frame
	void Update () {
		if (falling) {

			Vector3 pos = transform.position;
			if( pos.y <= -1.5f && !bounced) {
				bounced = true;

				// Mirrors the velocity about the up normal so the bounce pushes upward, applied at
				// 15% strength.
				Vector3 dir = Vector3.Reflect(GetComponent<Rigidbody2D>().velocity, Vector3.up);

				Vector2 force = new Vector2(dir.x,dir.y);

				GetComponent<Rigidbody2D>().AddForce (force *.15f, ForceMode2D.Impulse);
			}
			else if(pos.y <= -5f && bounced) {
				// Clears both flags before recycling so a reused emoji starts its next fall fresh.
				falling = false;
				bounced = false;
				gameObject.Recycle();
			}
		}
	}
	public void setSprite(int spriteId){
		sprite.spriteId = spriteId;
	}

	
}
