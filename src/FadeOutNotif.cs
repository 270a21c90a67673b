/*
 * Fades a UI element and its child Text from opaque to transparent while inFade is set, then
 * either destroys the object or stops and rewinds the fade. Awake caches both CanvasRenderers so
 * that Update, Hide and Show always set their alpha together.
 */
using UnityEngine;
using UnityEngine.UI;


public class FadeOutNotif : MonoBehaviour {

	CanvasRenderer canvasRenderer;
	CanvasRenderer textRenderer;
	Text uiText;
	float currentAlpha = 1.0f;
	float fadeTime = 0.66f;
	public bool inFade = true;
	public bool destoryOnFade = true;

    void Awake()
    {
        canvasRenderer = GetComponent<CanvasRenderer>();
        uiText = GetComponentInChildren<Text>();
        textRenderer = uiText.GetComponent<CanvasRenderer>();
		canvasRenderer.SetAlpha (currentAlpha);
		textRenderer.SetAlpha (currentAlpha);
	}

	void Update () {
		if (!inFade) {
			return;
		}
                
		if (currentAlpha > 0.0f) {
			// Alpha drops by 0.66 per second, so a fade from 1.0 lasts about 1.5 seconds whatever
			// the frame rate.
			currentAlpha -= (Time.deltaTime * fadeTime);
			
			if(currentAlpha <= 0.0f){
				if(destoryOnFade){
					Destroy(gameObject);
				}
				else{
					ResetFade();
				}
			}
			else{
				canvasRenderer.SetAlpha (currentAlpha);
				textRenderer.SetAlpha (currentAlpha);
			}
		}
	}
	
	public void setText(string txt)
	{
        uiText.text = txt;
    }
	
	void ResetFade(){
		inFade = false;
		currentAlpha = 1.0f;
	}
	
	public void Hide(){
		canvasRenderer.SetAlpha (0.0f);
		textRenderer.SetAlpha (0.0f);
	}
	
	public void Show(){
		canvasRenderer.SetAlpha (1.0f);
		textRenderer.SetAlpha (1.0f);
	}
}
