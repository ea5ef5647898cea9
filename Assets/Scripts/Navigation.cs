/*
 * Loads scenes by build index and saves the chosen mode or difficulty to PlayerPrefs before
 * loading, so the next scene can read it.
 */
using UnityEngine;

[System.Serializable]
public class Navigation : MonoBehaviour {
	
	public virtual void nav_Menu() {
		Application.LoadLevel(0);
	}
	
	public virtual void nav_1PvsCPU() {
		// Mode 1 loads scene 1, while mode 2 and nav_Play both load scene 2.
		PlayerPrefs.SetInt("mode",1);
		Application.LoadLevel(1);
	}
	
	public virtual void nav_1Pvs2P() {
		PlayerPrefs.SetInt("mode",2);
		Application.LoadLevel(2);
	}
	
	public virtual void nav_Rules() {
		Application.LoadLevel(3);
	}
	
	public virtual void nav_Credits() {
		Application.LoadLevel(4);
	}
	
	public virtual void nav_Play(int difficulty) {
		PlayerPrefs.SetInt("difficulty",difficulty);
		Application.LoadLevel(2);
	}
	
	public virtual void nav_OpenUrl(string url) {
		Application.OpenURL(url);
	}
	
	public virtual void Update () {
		// Escape quits from scene 0 and returns to scene 0 from any other scene.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(Application.loadedLevel == 0)
				Application.Quit();
			else
				Application.LoadLevel(0);
		}
	}
	
	public virtual void Main () {
		
	}
	
}
