/*
 * Chooses and makes the buffalo move for the computer when game.isCowboy is set. enemyTurn scans
 * the board and records the cowboy, dog and buffalo positions in the shared lists. It gives each
 * movable buffalo random starting consideration points, adds the bonuses and penalties from the
 * private scoring helpers, and moves the highest-scoring buffalo one row down. The helpers read
 * the lists filled by that scan, so they only make sense during enemyTurn, and Main must set game
 * before the first turn.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AI : MonoBehaviour {
	
	private Game game;
	public int MIN_ENEMY_WFS = 2;
	public int MAX_ENEMY_WFS = 5;
	private Vector3 cowboyPosition = Vector3.zero;
	private List<Vector3> dogsPositions = new List<Vector3>();
	private List<Vector3> buffalosPositions = new List<Vector3>();
	/// <summary>
	/// Indices into buffalosPositions, filled by compareWithMostForwardBuffalos; only its first
	/// entry is read when scoring.
	/// </summary>
	private List<int> mostForwardBuffalos = new List<int>();
	
	/// <summary>
	/// Read from PlayerPrefs in Start; above 1 it shrinks the random base and enables the
	/// escape-attempt bonus, and 2 or 3 can also count dogs in the line check.
	/// </summary>
	public int difficulty;
	int CP_BUFFALO_MOST_FORWARD = 9; // CP por ser el más adelantado
	int CP_BUFFALO_IN_ENEMY_X = -10; // CP por estar en la misma "línea" que el enemigo
	int CP_BUFFALO_CAN_ESCAPE_FROM_COWBOY = 15; // CP por ser un búfalo que puede huir
	int CP_BUFFALO_TRY_TO_ESCAPE_FROM_COWBOY = 7; // CP por ser un búfalo que intenta huir
	int CP_BUFFALO_KAMIKAZE = -10; // CP por ser un búfalo "kamikaze"
	
	public virtual void enemyTurn () {
		
		if(game.isCowboy) {
			cowboyPosition = Vector3.zero;
			dogsPositions = new List<Vector3>();
			buffalosPositions = new List<Vector3>();
			mostForwardBuffalos = new List<int>();
			Transform bestBuffalo = null;
			Vector3 bestPosition = new Vector3();
			Pawn buffaloPawn = null;
			
			// Scans columns 1..11 and rows 1..7; the lists were reset above so positions from a
			// previous turn do not carry into this scan.
			for(int bi = 1; bi <= 11; bi++) {
				for(int bj = 1; bj <= 7; bj++) {
					if(game.boardPawns[bi,bj]) {
						if(game.boardPawns[bi,bj].tag == "Cowboy") {
							cowboyPosition = game.boardPawns[bi,bj].position;
						} else if(game.boardPawns[bi,bj].tag == "Dog") {
							dogsPositions.Add(game.boardPawns[bi,bj].position);
						} else if(game.boardPawns[bi,bj].tag == "Buffalo") {
							int max_points;
						
							if(difficulty > 1) {	
								// The random ceiling shrinks with the turn: turn 10 gives 19 - 10
								// = 9, so points are drawn from 0..9; from turn 16 on, every
								// buffalo starts at 0.
								if(game.turn <= 15)
									max_points = (25 - 6) - game.turn;	
								else
									max_points = 0;
							} else {
								max_points = 25 - 6;
							}

							buffaloPawn = game.boardPawns[bi,bj].GetComponent<Pawn>();
							// Only a buffalo whose square one row lower is empty can move;
							// Random.Range with ints excludes the upper bound, hence the +1.
							if(!game.boardPawns[bi,bj-1])
								buffaloPawn.considerationPoints = Random.Range(0,max_points+1);
							else
								buffaloPawn.considerationPoints = 0;

							// Stored as transform positions; later loops cast x and y back to
							// board indices, so a pawn's position must equal its grid coordinates.
							buffalosPositions.Add(game.boardPawns[bi,bj].position);
						}
					}
				}
			}
			
			if(game.isCowboy) {
				int buffalosCount = buffalosPositions.Count;
				Vector3 buffaloPosition;
				// First pass: applies each situational bonus and penalty to the movable buffalos
				// and builds mostForwardBuffalos along the way.
				for(int kk = 0; kk < buffalosCount; kk++) {
					buffaloPosition = buffalosPositions[kk];
					buffaloPawn = game.boardPawns[(int)buffaloPosition.x,(int)buffaloPosition.y].GetComponent<Pawn>();
					if(!game.boardPawns[(int)buffaloPosition.x,(int)buffaloPosition.y-1]) {
						
						// Comparación para añadir consideración si es el búfalo más avanzado
						
						compareWithMostForwardBuffalos(kk);
						
						// Comparación para añadir consideración si el búfalo se encuentra en la misma colmuna que el cowboy o un perro
						
						if(thisBuffaloIsInLineWithDogOrCowboy(kk))
							buffaloPawn.considerationPoints += CP_BUFFALO_IN_ENEMY_X;
						
						// Comparación para añadir consideración si el búfalo se encuentra en situación "suicida"
						
						if(thisBuffaloIsKamikaze(kk))
							buffaloPawn.considerationPoints += CP_BUFFALO_KAMIKAZE;
						
						if(difficulty>1 && thisBuffaloTryToEscapeFromCowboy(kk))
							buffaloPawn.considerationPoints += CP_BUFFALO_TRY_TO_ESCAPE_FROM_COWBOY;
						
						// Comparación para añadir consideración si el búfalo puede huir del cowboy en el próximo movimiento
						
						if(thisBuffaloCanEscapeFromCowboy(kk))
							buffaloPawn.considerationPoints += CP_BUFFALO_CAN_ESCAPE_FROM_COWBOY;
						
						// Consideración si es el búfalo más lejos del cowboy (de momento con la distancia vertical)
						
						float dist = ((buffaloPosition-cowboyPosition).magnitude) * 1.5f;
						// Rewards distance from the cowboy and penalises distance from row 7:
						// buffalo (3,5) and cowboy (3,2) give 3 * 1.5 = 4.5, minus 2, truncated to
						// +2.
						buffaloPawn.considerationPoints += (int)(dist - (7-buffaloPosition.y));
					}
				}
				
				// Second pass runs after mostForwardBuffalos is complete, so the forward bonus and
				// the final choice see every movable buffalo.
				for(int kk = 0; kk < buffalosCount; kk++) {
					buffaloPosition = buffalosPositions[kk];
					buffaloPawn = game.boardPawns[(int)buffaloPosition.x,(int)buffaloPosition.y].GetComponent<Pawn>();
					if(!game.boardPawns[(int)buffaloPosition.x,(int)buffaloPosition.y-1]) {
						// Consideración para búfalo más avanzado
						if(buffaloPosition.y <= 5 && mostForwardBuffalos.Count != 0) {
							Vector3 pos = buffalosPositions[mostForwardBuffalos[0]];
							int mostforward = (int)pos.y;
							// Compares against the first listed buffalo's row: if that row is 4, a
							// buffalo on row 4 gets +9 and one on row 5 gets 9 - (4 - 5) = +10.
							buffaloPawn.considerationPoints += (CP_BUFFALO_MOST_FORWARD - (mostforward - (int)buffaloPosition.y));
						}
						
						// A movable buffalo on row 2 is taken at once, whatever its points, and
						// its move lands on row 1.
						if(buffaloPosition.y == 2) {
							bestBuffalo = game.boardPawns[(int)buffaloPosition.x,(int)buffaloPosition.y];
							break;
						}
						
						if(!bestBuffalo) {
							bestBuffalo = game.boardPawns[(int)buffaloPosition.x,(int)buffaloPosition.y];
						} else {
							// Strict comparison keeps the earlier buffalo in scan order on ties.
							if(buffaloPawn.considerationPoints > bestBuffalo.GetComponent<Pawn>().considerationPoints)
								bestBuffalo = game.boardPawns[(int)buffaloPosition.x,(int)buffaloPosition.y];
						}
					}
				}
				
				// The chosen move is always one row lower in the same column.
				bestPosition = new Vector3(bestBuffalo.position.x,bestBuffalo.position.y-1,bestBuffalo.position.z);
			}
		
			bestBuffalo.GetComponent<Pawn>().move(bestPosition);
			
		}
		
	}
	
	// Funciones para puntuar diferentes situaciones de los búfalos
	
	private void compareWithMostForwardBuffalos(int nBuffalo) {
		// With game.isCowboy set, a buffalo is appended when its row is at or below any listed
		// row, otherwise at or above; the count is taken first so appending cannot extend the
		// loop, and break adds it at most once.
		if(mostForwardBuffalos.Count == 0) {
			mostForwardBuffalos.Add(nBuffalo);
		} else {
			int total = mostForwardBuffalos.Count;
			for(int mm = 0; mm < total; mm++) {
				Vector3 forward = buffalosPositions[mostForwardBuffalos[mm]];
				Vector3 buffalo = buffalosPositions[nBuffalo];
				if(game.isCowboy) {
					if(buffalo.y <= forward.y) {
						mostForwardBuffalos.Add(nBuffalo);
						break;
					}
				} else if(buffalo.y >= forward.y) {
					mostForwardBuffalos.Add(nBuffalo);
					break;
				}
			}
		}
	}
	
	private bool thisBuffaloIsInLineWithDogOrCowboy(int nBuffalo) {
		Vector3 buffalo = buffalosPositions[nBuffalo];
		
		if(buffalo.x == cowboyPosition.x) {
			return true;
		} else {
			// Dogs count only at difficulty 2, or at difficulty 3 after turn 25; at difficulty 1
			// only the cowboy's column matters.
			if(difficulty == 2 || (difficulty == 3 && game.turn > 25)) {
				for(int jj = 0; jj < dogsPositions.Count; jj++) {
					Vector3 dog = dogsPositions[jj];
					if(buffalo.x == dog.x) {
						return true;
					}
				}
			}
		}
		return false;
	}
	
	private bool thisBuffaloIsKamikaze(int nBuffalo) {
		Vector3 buffalo = buffalosPositions[nBuffalo];
		Vector2 position;
		
		// The target is the square the buffalo would move to; it counts as kamikaze if the cowboy
		// is on any of the eight squares around it.
		if(game.isCowboy)	position = new Vector2(buffalo.x,buffalo.y-1);
		else				position = new Vector2(buffalo.x,buffalo.y+1);
		
		if(	(cowboyPosition.x == position.x-1 && cowboyPosition.y == position.y+1) || (cowboyPosition.x == position.x && cowboyPosition.y == position.y+1) || (cowboyPosition.x == position.x+1 && cowboyPosition.y == position.y+1) 
			|| (cowboyPosition.x == position.x-1 && cowboyPosition.y == position.y) || (cowboyPosition.x == position.x+1 && cowboyPosition.y == position.y) 
			|| (cowboyPosition.x == position.x-1 && cowboyPosition.y == position.y-1) || (cowboyPosition.x == position.x && cowboyPosition.y == position.y-1) || (cowboyPosition.x == position.x+1 && cowboyPosition.y == position.y-1)
		)  {
			return true;
		} else {
			return false;
		}
	}
	
	private bool thisBuffaloCanEscapeFromCowboy(int nBuffalo) {
		Vector3 buffalo = buffalosPositions[nBuffalo];
		
		// With integer rows the negated test leaves only buffalo.y == cowboy.y - 1, so true means
		// one row below the cowboy and at most one column away, e.g. cowboy (4,5), buffalo (3,4).
		if( !(buffalo.y >= cowboyPosition.y || buffalo.y <= cowboyPosition.y - 2) && (buffalo.x == cowboyPosition.x || buffalo.x - 1 == cowboyPosition.x || buffalo.x + 1 == cowboyPosition.x) )
			return true;
		else
			return false;
	}
	
	private bool thisBuffaloTryToEscapeFromCowboy(int nBuffalo) {
		Vector3 buffalo = buffalosPositions[nBuffalo];
		
		// True when on the cowboy's row exactly two columns away, e.g. cowboy (4,5), buffalo
		// (6,5).
		if(buffalo.y == cowboyPosition.y && (buffalo.x == cowboyPosition.x - 2 || buffalo.x == cowboyPosition.x + 2))
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// GetInt returns 0 for an absent key, so a missing or zero difficulty falls back to 1.
	/// </summary>
	public virtual void Start () {
		//This is the setup function
		if(PlayerPrefs.GetInt("difficulty") == 0)
			difficulty = 1;
		else
			difficulty = PlayerPrefs.GetInt("difficulty");
	}
	
	/// <summary>
	/// Caches the Game component on the same GameObject; enemyTurn and every helper dereference it.
	/// </summary>
	public virtual void Main () {
		game = gameObject.GetComponent<Game>();
	}
}
