/*
 * Each board tile shows one of three child objects as its look, and turns mouse clicks into
 * picking and moving pawns. A first click on a tile that holds a pawn of the side whose turn it is
 * selects that pawn and highlights the tile. A second click on the same tile deselects the pawn. A
 * click on any other tile asks the selected Pawn whether the move is legal, and starts the move if
 * it is. Pawn.move and Pawn.Update call setState to mark the start and destination tiles and then
 * clear them.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
    /* PUBLIC VARIABLES */

    public GameObject state_0;
    public GameObject state_1;
    public GameObject state_2;



    /* PRIVATE VARIABLES */

    private int state;
    private AudioManager audioManager;
    private Game game;



    /* FUNCTIONS */

    /* Every state show one image and hide the other two (enum type) */
    public virtual void setState(int state)
    {
        // Pawn.move sets state 1 on both of its tiles, so during the computer's turn in mode 1
        // this click makes its moves audible.
        if (game.state == "enemy_turn" && game.mode == 1 && state == 1)
            audioManager.playAudio("click");
        this.state = state;
        // Any value other than 0, 1 or 2 is stored but leaves the visible child objects unchanged.
        switch (state)
        {
            case 0:
                state_0.SetActive(true);
                state_1.SetActive(false);
                state_2.SetActive(false);
                break;
            case 1:
                state_0.SetActive(false);
                state_1.SetActive(true);
                state_2.SetActive(false);
                break;
            case 2:
                state_0.SetActive(false);
                state_1.SetActive(false);
                state_2.SetActive(true);
                break;
        }
    }



    /* UNITY FUNCTIONS */

    /* Compare mode with game mode and ownership of the game pawn to manage clicks */
    public virtual void OnMouseDown()
    {
        // Clicks count on the user's turn, or on either turn in mode 2, where the second player
        // plays the enemy side.
        if (game.state == "your_turn" || (game.state == "enemy_turn" && game.mode == 2))
        {
            /* Check if the user can manage the desired pawn */
            bool access = false;
            if (!game.selectedPawn)
            {
                if (game.boardPawns[(int)this.transform.position.x, (int)this.transform.position.y])
                {
                    if (game.boardPawns[(int)this.transform.position.x, (int)this.transform.position.y].tag == "Cowboy")
                    {
                        // The cowboy and the dogs are the user's side when isCowboy is true, and
                        // the other player's side when it is false.
                        if ((game.state == "your_turn" && game.isCowboy) || (game.state == "enemy_turn" && !game.isCowboy))
                        {
                            access = true;
                        }
                    }
                    else if (game.boardPawns[(int)this.transform.position.x, (int)this.transform.position.y].tag == "Buffalo")
                    {
                        if ((game.state == "your_turn" && !game.isCowboy) || (game.state == "enemy_turn" && game.isCowboy))
                        {
                            access = true;
                        }
                    }
                    else if (game.boardPawns[(int)this.transform.position.x, (int)this.transform.position.y].tag == "Dog")
                    {
                        if ((game.state == "your_turn" && game.isCowboy) || (game.state == "enemy_turn" && !game.isCowboy))
                        {
                            access = true;
                        }
                    }
                }
                if (access)
                {
                    audioManager.playAudio("click");
                    this.setState(1);
                    game.selectedPawn = game.boardPawns[(int)this.transform.position.x, (int)this.transform.position.y];
                }
            }
            else
            {
                // A click on an illegal destination does nothing, and the pawn stays selected.
                Vector2 destinationPosition = this.transform.position;
                Vector2 startPosition = game.selectedPawn.position;
                if (destinationPosition == startPosition)
                {
                    audioManager.playAudio("click");
                    this.setState(0);
                    game.selectedPawn = null;
                }
                else if (game.selectedPawn.GetComponent<Pawn>().canMove(destinationPosition))
                {
                    /* Play the sound and move the pawn if it can move */
                    audioManager.playAudio("click");
                    game.selectedPawn.GetComponent<Pawn>().move(destinationPosition);
                }
            }
        }
    }

    /* Retrieve the audio manager and the game script to use them in the methods above */
    public virtual void Main()
    {
        audioManager = GameObject.Find("Main Camera").GetComponent<AudioManager>();
        game = GameObject.Find("Main Camera").GetComponent<Game>();
    }
}
