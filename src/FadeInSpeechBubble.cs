/*
 * Fades a speech bubble and its child Text from transparent to opaque, rising by three times the
 * frame time, so it takes about a third of a second. Once fully opaque, it removes this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeInSpeechBubble : MonoBehaviour {
	
	CanvasRenderer canvasRenderer;
	CanvasRenderer textRenderer;
	
	float currentAlpha = 0;
	
	void Start () {
		canvasRenderer =  GetComponent<CanvasRenderer>();
		textRenderer = GetComponentInChildren<Text>().GetComponent<CanvasRenderer>();
		
		canvasRenderer.SetAlpha(0);
		textRenderer.SetAlpha(0);
		
	}
	
	
	void Update () {
		if(currentAlpha < 1) {
			currentAlpha += Time.deltaTime*3;
			if(currentAlpha > 1) {
				currentAlpha = 1;
				Destroy(this);
			}
			
			canvasRenderer.SetAlpha(currentAlpha);
			textRenderer.SetAlpha(currentAlpha);
		}
	}
	
}
