/*
 * Plays the click and buffalo sounds only while sound is enabled, keeps that setting in
 * PlayerPrefs under audioEnabled, and mirrors it on the Sound toggle and the music volume.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AudioManager : MonoBehaviour {
	
	public AudioSource audio_click;
	public AudioSource audio_buffalo;
	
	private bool audioEnabled;

	public virtual void playAudio(string id) {
		
		// Music starts regardless of the setting, because toggleAudio silences it by volume
		// instead; unknown ids do nothing.
		if(id == "music") {
			GameObject.Find("Music").GetComponent<Music>().audio_music.Play();
		} else if(audioEnabled) {
			
			switch(id) {
				
				case "click":	audio_click.Play();
								break;
				case "buffalo":	audio_buffalo.Play();
								break;
				
			}
			
		}
			
		
	}
	
	public virtual void Awake() {
		
		// An absent or empty preference defaults to enabled; otherwise only "1" enables.
		if(string.IsNullOrEmpty(PlayerPrefs.GetString("audioEnabled")))
			audioEnabled = true;
		else {
			if(PlayerPrefs.GetString("audioEnabled") == "1")
				audioEnabled = true;
			else
				audioEnabled = false;
		}
		
		GameObject.Find("Sound").GetComponent<Toggle>().isOn = audioEnabled;
		
	}
	
	public virtual void toggleAudio() {
		
		audioEnabled = GameObject.Find("Sound").GetComponent<Toggle>().isOn;
		AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
		
		if(audioEnabled) {
			PlayerPrefs.SetString("audioEnabled","1");
			music.volume = 0.5f;
		} else {
			PlayerPrefs.SetString("audioEnabled","0");
			music.volume = 0;
		}

	}
	
	public virtual void Main () {
		
	}
	
}
