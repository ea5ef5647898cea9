using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LastMove : MonoBehaviour {
	
	private Game game;
	private bool lastMove;
	
	public virtual void toggle() {
		
		lastMove = ((Toggle)GameObject.Find("LastMove").GetComponent(typeof(Toggle))).isOn;
		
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
		
		((Toggle)GameObject.Find("LastMove").GetComponent(typeof(Toggle))).isOn = lastMove;
		
	}
	
	public virtual void Update () {
		
		if(game.lastTiles.Length > 0) {
			
			Tile tile1 = (Tile)game.lastTiles[0].GetComponent(typeof(Tile));
			Tile tile2 = (Tile)game.lastTiles[1].GetComponent(typeof(Tile));
		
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
		game = (Game)GameObject.Find("Main Camera").GetComponent(typeof(Game));
	}
	
}
