/*
 * Binds three tk2d toggles to the stored music, sound-effect and aim-guide settings. Start
 * subscribes each handler, then sets to off any setting stored as off, and for sound effects also
 * mutes the AudioSource on the tk2d UI audio manager. Each handler updates its label, saves the
 * new value through GameData and sends an analytics event with 1 for on and 0 for off.
 */
using UnityEngine;

public class StartWindowSettings : MonoBehaviour  
{

	public tk2dUIToggleControl chkmusic;
	public tk2dTextMesh chkmusictxt;

	public tk2dUIToggleControl chksfx;
	public tk2dTextMesh chksfxtxt;

	public tk2dUIToggleControl chkaim;
	public tk2dTextMesh chkaimtxt;

	AudioSource sfxAudio;
	// Use this for initialization
	void Start () {
		sfxAudio = tk2dUIAudioManager.Instance.GetComponent<AudioSource>();

		//Fill the UI
		chksfx.OnToggle += cmdChkSfx;
		if(!GameData.getSfx()){
			chksfx.IsOn = false;
			sfxAudio.mute = true;
			chksfxtxt.text = "sfx: off";
		}


		chkmusic.OnToggle += cmdChkMusic;
		if(!GameData.getMusic()){
			chkmusic.IsOn = false;
			chkmusictxt.text = "music: off";
		}

		//Aim Guide
		chkaim.OnToggle += cmdChkAim;
		if(!GameData.getAimTracker()){
			chkaim.IsOn = false;
			chkaimtxt.text = "aim guide: off";
		}
	}

	void cmdChkAim(tk2dUIToggleButton obj){
		if (chkaim.IsOn) {
			chkaimtxt.text = "aim guide: on";
		} else {
			chkaimtxt.text = "aim guide: off";
		}
		
		GameData.setAimTracker(chkaim.IsOn);
		GA.API.Design.NewEvent("settings:toggle:aimtracker", chkaim.IsOn ? 1 : 0);
	}

	void cmdChkSfx(tk2dUIToggleButton obj){
		if (chksfx.IsOn) {
			chksfxtxt.text = "sfx: on";
		} else {
			chksfxtxt.text = "sfx: off";
		}
		
		GameData.setSfx(chksfx.IsOn);

		// Sound effects are muted here on the UI audio source; the music handler only saves its
		// setting.
		sfxAudio.mute = !chksfx.IsOn;
		GA.API.Design.NewEvent("settings:toggle:sfx", chksfx.IsOn ? 1 : 0);
	}
	void cmdChkMusic(tk2dUIToggleButton obj){
		if (chkmusic.IsOn) {
			chkmusictxt.text = "music: on";
		} else {
			chkmusictxt.text = "music: off";
		}

		GameData.setMusic(chkmusic.IsOn);
		GA.API.Design.NewEvent("settings:toggle:music", chkmusic.IsOn ? 1 : 0);
	}
}
