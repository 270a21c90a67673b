/*
 * Plays a scripted chat cutscene and then returns to the main scene. LoadPuzzle stores a dialogue
 * resource in a static field and switches scenes, and Start parses that text when the new scene
 * begins. After initDelay, messages appear one at a time, and each message schedules the next one
 * after its own delay. The continue button or Escape cancels the pending wait and shows the next
 * message at once. If Start finds no preloaded text, it goes straight back to the main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;


public class CutsceneSceneController : MonoBehaviour {
	public Button		continueButton;
	public GameObject	chatMessages;
	public GameObject	prefabTxtGray;
	public GameObject	prefabTxtBlue;
	public AudioClip	msgRecvClip;
	public AudioClip	msgSentClip;
	
	private List<DialogueDef> dialogues = new List<DialogueDef>();
	private Vector3 nextPos = new Vector3(0, -10, 0);
	private float	chatOffset = 10;
	private int		nextDialog;
	
	public static TextAsset preloadedTextAsset;	
	public float initDelay = 5.5f;
	
	public static void LoadPuzzle(string id) {
		try {
			string resourceId = "Dialogues/d" + id;
			
			// For example, id "3" gives "Dialogues/d3". A missing resource or any other exception
			// here sends the player to the main scene instead.
			preloadedTextAsset = Resources.Load(resourceId) as TextAsset;
			if(preloadedTextAsset == null)
				throw new System.Exception(resourceId + " is empty.");
			
			WStatic.setNextParams("puzzle:" + id);
			Application.LoadLevel("cutscene");
		} catch (System.Exception) {
			Application.LoadLevel("main");
			
		}		
	}
	
	
	// Use this for initialization
	void Start() {
		if(preloadedTextAsset) {
			parseDialog(preloadedTextAsset.text);
			// Clearing the field means a later entry into this scene without LoadPuzzle goes back
			// to main rather than replaying the old dialogue.
			preloadedTextAsset = null;
			StartCoroutine(waitForDelay(initDelay));
			continueButton.onClick.AddListener(OnClickContinue);
		}
		else {
			loadLevel();
		}
	}
	
	void Update() {
		if( Input.GetKeyDown(KeyCode.Escape)) {
			OnClickContinue();
		}
	}
	
	
	public void parseDialog(string json) {
		
		JSONNode root = JSON.Parse(json);
		int length = root["messages"].Count;
		
		for (int i=0; i < length; i++) {
			DialogueDef msg = new DialogueDef();
			msg.from = root["messages"][i]["from"];
			msg.message = root["messages"][i]["message"];
			msg.delay = root["messages"][i]["delay"].AsFloat;
			
			dialogues.Add(msg);
			
		}
	}
	
	public void startDialogue() {
		nextDialogue();
	}
	
	public void nextDialogue() {
		// nextDialog reaches the list's count once every message has been shown, and at that point
		// the cutscene ends.
		if(nextDialog == dialogues.Count) {
			loadLevel();
			return;
		}
		
		DialogueDef msg = dialogues[nextDialog];
		nextDialog++;
		
		// A sender of "emojicop" gets a gray bubble and the received sound. Any other sender gets
		// a blue bubble and the sent sound.
		addChat(msg.from=="emojicop", msg.message);
		
		StartCoroutine(waitForDelay(msg.delay));  
	}
	
	public void loadLevel() {
		Application.LoadLevel("main");
	}
	
	//button callbacks
	void OnClickContinue() {
		// This cancels the pending waitForDelay, so a manual advance does not cause a second,
		// timed advance later.
		StopAllCoroutines();
		nextDialogue();
	}
	
	
	
	public void addChat(bool emojicop, string message) {
		GameObject prefab = prefabTxtGray;
		if(!emojicop) {
			prefab =prefabTxtBlue;
		}
		GameObject chatBubble = Instantiate(prefab, nextPos, Quaternion.identity) as GameObject;
		chatBubble.transform.SetParent(chatMessages.transform, false);
		
		Text chatText = chatBubble.GetComponentInChildren<Text>();
		chatText.text = message;
		
		RectTransform chatRec = chatBubble.GetComponent<RectTransform>();
		// Each new bubble is placed below the last one. For example, a bubble 40 high moves y from
		// -10 to -60.
		nextPos.y -= (chatRec.rect.height + chatOffset);
		
		if(emojicop) {
			tk2dUIAudioManager.Instance.Play(msgRecvClip);
		} else {
			tk2dUIAudioManager.Instance.Play(msgSentClip);
		}
	}
	
	
	
	IEnumerator waitForDelay(float delay) {
		yield return new WaitForSeconds(delay);
		nextDialogue();
	}
	
	
	
}
