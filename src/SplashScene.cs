/*
 * Runs the splash sequence: the logo and both text meshes fade in from transparent, hold at full
 * opacity for stillWait seconds, then either fade out before the "start" scene loads or give way
 * to the update dialog. canPlay picks the branch and returns true, so the fade-out path is taken.
 * FadeIn starts FadeOut as a separate coroutine once its hold ends.
 */
using UnityEngine;
using System.Collections;

public class SplashScene : MonoBehaviour {

    public SpriteRenderer logo;
    public float fadeInWait = 2f;
    public float stillWait = 1f;
	public float fadeOutWait = 2f;
	public tk2dTextMesh text;
	public tk2dTextMesh text2;
	public GameObject updateDialog;

	void Start () 
    {
		updateDialog.SetActive(false);
		logo.color = new Color( 1f,1f,1f,0f);
		text.color = new Color( 1f,1f,1f,0f);
		text2.color = new Color( 1f,1f,1f,0f);

		StartCoroutine( FadeIn(1f,fadeInWait));

	}

    IEnumerator FadeIn(float aValue, float aTime) {

        float alpha = logo.color.a;

        // t advances by the share of aTime that passed this frame, so the loop lasts about aTime
        // seconds; with aTime 2 at 60 fps each step is about 0.0083, roughly 120 frames.
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime) {
            Color newColor = new Color(1,1,1,Mathf.Lerp(alpha, aValue, t));
            logo.color = newColor;
			text.color = newColor;
			text2.color = newColor;
            yield return null;
        }

		// now we are at the solid state, so wait a bit
		yield return new WaitForSeconds( stillWait);


		// if we can play, then fade to game, otherwise, show the update pane
		if( canPlay() ) {
			StartCoroutine( FadeOut(0f,fadeOutWait));
		} else {
			showUpdate();
		}




    }

	IEnumerator FadeOut(float aValue, float aTime) {
		
		float alpha = logo.color.a;
		
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime) {
			Color newColor = new Color(1,1,1,Mathf.Lerp(alpha, aValue, t));
			logo.color = newColor;
			text.color = newColor;
			text2.color = newColor;
			yield return null;
		}

		goToGame();
		
		
		
	}

	public void goToGame() {
		Application.LoadLevel("start");
	}

	private bool canPlay() {
		return true;
	}

	public void showUpdate() {
		updateDialog.SetActive(true);
	}

	public void getLatest() {
		Application.OpenURL("http://puzzlegames.example/getlatest/bae/");
	}


}
