/*
 * Stores the last-move setting in PlayerPrefs under lastMove, syncs it with the LastMove toggle,
 * and each frame sets the state of the game's two last-move tiles to match.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LastMove : MonoBehaviour {
	
	private Game game;
	private bool lastMove;
	
	public virtual void toggle() {
		
		lastMove = GameObject.Find("LastMove").GetComponent<Toggle>().isOn;
		
		if(lastMove)
			PlayerPrefs.SetString("lastMove","1");
		else
			PlayerPrefs.SetString("lastMove","0");

	}
	
	public virtual void Awake() {
		
		if(string.IsNullOrEmpty(PlayerPrefs.GetString("lastMove")))
			lastMove = true;
		else {
			if(PlayerPrefs.GetString("lastMove") == "1")
				lastMove = true;
			else
				lastMove = false;
		}
		
		GameObject.Find("LastMove").GetComponent<Toggle>().isOn = lastMove;
		
	}
	
	public virtual void Update () {
		
		// Reads entries 0 and 1, so a non-empty lastTiles must hold at least two tiles; state 2 or
		// 0 is reapplied each frame, so a toggle change shows at once.
		if(game.lastTiles.Length > 0) {
			
			Tile tile1 = game.lastTiles[0].GetComponent<Tile>();
			Tile tile2 = game.lastTiles[1].GetComponent<Tile>();
		
			if(lastMove) {
				tile1.setState(2);
				tile2.setState(2);
			} else {
				tile1.setState(0);
				tile2.setState(0);
			}
			
		}
		
	}
	
	public virtual void Main () {
		game = GameObject.Find("Main Camera").GetComponent<Game>();
	}
	
}
