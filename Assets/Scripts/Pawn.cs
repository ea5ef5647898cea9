using UnityEngine;

public class Pawn : MonoBehaviour
{
    /* PRIVATE VARIABLES */

    private int SPEED = 8;
    private float THRESHOLD = 0.1f;
    private AudioManager audioManager;
    private Game game;
    private bool isMoving;
    private Vector3 startPosition;
    private Vector3 destinationPosition;



    /* PUBLIC VARIABLES */
    
    /* The consideration points are used to make the score of the enemy's move selection based on 
       the expert difficulty. */
    public int considerationPoints = 0;



    /* FUNCTIONS */

    /* Simulates a move changing the tile states of corresponding tile for the correct pawn type and
       setting the destination position to the move */
    public virtual void move(Vector2 destinationPosition)
    {
        // Both end tiles get state 1 while the pawn moves. Update clears them and commits the
        // board change when the pawn arrives.
        startPosition = transform.position;
        this.destinationPosition = new Vector3(destinationPosition.x, destinationPosition.y, transform.position.z);
        game.boardTiles[(int)startPosition.x, (int)startPosition.y].GetComponent<Tile>().setState(1);
        game.boardTiles[(int)this.destinationPosition.x, (int)this.destinationPosition.y].GetComponent<Tile>().setState(1);
        isMoving = true;
    }

    /* The function checks if the pawn can move to the destination position */
    public virtual bool canMove(Vector2 destinationPosition)
    {
        bool move = true;
        /* Check if the pawn is not already moving */
        if (!isMoving)
        {
            /* Calculate the distance from the current position to the cell I wanna move */
            Vector2 distance = transform.position - (Vector3)destinationPosition;
            float distance_module = distance.magnitude;
            string pawnTag = transform.tag;
            if (pawnTag == "Cowboy")
            {
                if (destinationPosition.y == 1 || destinationPosition.y == 7)
                {
                    move = false;
                }
                /* The cowboy must move to a cell adjacent (in any direction) to the one which it currently occupies */
                else if (distance_module == 1 || ((distance_module < 1.42f) && ((destinationPosition.x - transform.position.x) == (destinationPosition.y - transform.position.y))) || 
                        ((distance_module < 1.42f) && ((transform.position.x - destinationPosition.x) == (destinationPosition.y - transform.position.y))))
                {
                    /* It can't move onto a cell occupied by a dog */
                    if (game.boardPawns[(int)destinationPosition.x, (int)destinationPosition.y] && 
                        game.boardPawns[(int)destinationPosition.x, (int)destinationPosition.y].tag == "Dog")
                    {
                        move = false;
                    }
                }
                else
                {
                    move = false;
                }
            }
            else if (pawnTag == "Dog")
            {
                int i;
                int j = 0;
                // Occupancy is checked first. This also rejects a move onto the dog's own cell, so
                // the path branches never see a zero-length move.
                if (game.boardPawns[(int)destinationPosition.x, (int)destinationPosition.y])
                {
                    move = false;
                }
                else if (destinationPosition.y == 1 || destinationPosition.y == 7)
                {
                    move = false;
                }
                /* The dog moves along a straight or diagonal line
                   and cannot pass over other pawns */
                else if (destinationPosition.x == transform.position.x)
                {
                    if (destinationPosition.y > transform.position.y)
                    {
                        for (i = (int)(transform.position.y + 1); i < destinationPosition.y; i++)
                        {
                            if (game.boardPawns[(int)transform.position.x, i])
                            {
                                move = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (i = (int)(transform.position.y - 1); i > destinationPosition.y; i--)
                        {
                            if (game.boardPawns[(int)transform.position.x, i])
                            {
                                move = false;
                                break;
                            }
                        }
                    }
                }
                else if (destinationPosition.y == transform.position.y)
                {
                    if (destinationPosition.x > transform.position.x)
                    {
                        for (i = (int)(transform.position.x + 1); i < destinationPosition.x; i++)
                        {
                            if (game.boardPawns[i, (int)destinationPosition.y])
                            {
                                move = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (i = (int)(transform.position.x - 1); i > destinationPosition.x; i--)
                        {
                            if (game.boardPawns[i, (int)destinationPosition.y])
                            {
                                move = false;
                                break;
                            }
                        }
                    }
                }
                else if ((destinationPosition.x - transform.position.x) == (destinationPosition.y - transform.position.y))
                {
                    if (destinationPosition.x > transform.position.x)
                    {
                        for (i = (int)(transform.position.x + 1); i < destinationPosition.x; i++)
                        {
                            j = j + 1;
                            if (game.boardPawns[i, (int)(transform.position.y + j)])
                            {
                                move = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (i = (int)(transform.position.x - 1); i > destinationPosition.x; i--)
                        {
                            j = j + 1;
                            if (game.boardPawns[i, (int)(transform.position.y - j)])
                            {
                                move = false;
                                break;
                            }
                        }
                    }
                }
                else if ((transform.position.x - destinationPosition.x) == (destinationPosition.y - transform.position.y))
                {
                    if (destinationPosition.x > transform.position.x)
                    {
                        for (i = (int)(transform.position.x + 1); i < destinationPosition.x; i++)
                        {
                            j = j + 1;
                            if (game.boardPawns[i, (int)(transform.position.y - j)])
                            {
                                move = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (i = (int)(transform.position.x - 1); i > destinationPosition.x; i--)
                        {
                            j = j + 1;
                            if (game.boardPawns[i, (int)(transform.position.y + j)])
                            {
                                move = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    move = false;
                }
            }
            else if (pawnTag == "Buffalo")
            {
                /* Buffalos move only by one cell */
                if (distance_module != 1)
                {
                    move = false;
                }
                else if (game.boardPawns[(int)destinationPosition.x, (int)destinationPosition.y])
                {
                    move = false;
                }
                /* They can move only vertically, never diagonally */
                else if (destinationPosition.x != transform.position.x)
                {
                    move = false;
                }
                else if (game.isCowboy)
                {
                    if (destinationPosition.y > transform.position.y)
                    {
                        move = false;
                    }
                }
                else
                {
                    if (destinationPosition.y < transform.position.y)
                    {
                        move = false;
                    }
                }
            }
        }
        else
        {
            move = false;
        }
        return move;
    }



    /* UNITY FUNCTIONS */

    /* Make a reference to the audio manager and to the game to manage sounds and game logic */
    public virtual void Main()
    {
        audioManager = GameObject.Find("Main Camera").GetComponent<AudioManager>();
        game = GameObject.Find("Main Camera").GetComponent<Game>();
    }

    /* Check if the pawn moves to a new position.
       If the pawn needs to move translate the position to the new coordinates based on the
       move_module  ( = speed * Time.deltaTime ) :
       this.transform.position = this.transform.position + direction vector * move_module
       Otherwise if the pawn has reached the destination the board is updated
       and the game next turn function is called. */
    public virtual void Update()
    {
        if (isMoving)
        {
            Vector2 direction = (destinationPosition - transform.position);
            // The pawn snaps to the destination once it is within THRESHOLD or within one frame's
            // step (SPEED * deltaTime, e.g. 8 * 0.02 = 0.16). This keeps it from overshooting and
            // leaves it on exact whole coordinates.
            if (direction.magnitude > THRESHOLD && direction.magnitude > SPEED * Time.deltaTime)
            {
                direction.Normalize();
                transform.position = transform.position + (Vector3)(direction * SPEED * Time.deltaTime);
            }
            else
            {
                transform.position = destinationPosition;
                /* If a pawn is captured, play the buffalo sound and remove it */
                if (game.boardPawns[(int)destinationPosition.x, (int)destinationPosition.y])
                {
                    audioManager.playAudio("buffalo");
                    Destroy(game.boardPawns[(int)destinationPosition.x, (int)destinationPosition.y].gameObject);
                }
                game.boardPawns[(int)startPosition.x, (int)startPosition.y] = null;
                game.boardPawns[(int)destinationPosition.x, (int)destinationPosition.y] = transform;
                game.boardTiles[(int)startPosition.x, (int)startPosition.y].GetComponent<Tile>().setState(0);
                game.boardTiles[(int)destinationPosition.x, (int)destinationPosition.y].GetComponent<Tile>().setState(0);
                /* If there are last tiles remove their states indicating their last directions */
                if (game.lastTiles.Length > 0)
                {
                    game.lastTiles[0].GetComponent<Tile>().setState(0);
                    game.lastTiles[1].GetComponent<Tile>().setState(0);
                }
                game.lastTiles = new Transform[] { game.boardTiles[(int)startPosition.x, (int)startPosition.y], 
                                                   game.boardTiles[(int)destinationPosition.x, (int)destinationPosition.y] };
                game.selectedPawn = null;
                isMoving = false;
                // The turn advances only after the animation ends and boardPawns is updated, so
                // the AI scans the final board.
                StartCoroutine(game.nextTurn());
            }
        }
    }
}
