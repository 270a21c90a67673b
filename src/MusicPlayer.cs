/*
 * When music is enabled in GameData, stops every AudioSource in the scene, this object's own
 * included, then starts this object's AudioSource.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour {
	
	void Start ()
    {
        if(GameData.getMusic())
        {
            StopAllOtherSounds();
            GetComponent<AudioSource>().Play();
        }
	}
    private void StopAllOtherSounds()
    {
        AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i].Stop();
        }
    }
	
}
