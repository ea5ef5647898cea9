using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Game : MonoBehaviour
{
    /* PRIVATE VARIABLES */

    private AudioManager audioManager;
    private AI ai;
    private Image yourPanel;
    private Image enemyPanel;
    private GameObject endGamePanel;
    private GameObject winnerBuffalosText;
    private GameObject winnerCowboyText;



    /* PUBLIC VARIABLES */

    /* The type of the user is true for cowboy and false for buffalos */
    public bool isCowboy = true;
    public Transform tile;
    public Transform cowboy;
    public Transform dog;
    public Transform buffalo;
    /* The state can be: wait, your_turn, enemy_turn */
    public string state = "wait";
    /* NOTE: Indexed from 1 to 11 for the x coordinate
       and from 1 to 7 for the y coordinate to manage easier the board. */
    public Transform[,] boardTiles = new Transform[12, 8];
    /* The boardPawns matrix contains the instances of the pawns in the board */
    public Transform[,] boardPawns = new Transform[12, 8];
    public Transform selectedPawn;
    public Transform[] lastTiles;
    public int turn;
    /* The mode can be 1 for pvc and 2 for pvp */
    public int mode;


    
    /* FUNCTIONS */

    /* Function to draw the board */
    private void drawBoard()
    {
        int i;
        int j;
        /* Draw the tiles for the game board */
        for (i = 1; i <= 11; i++)
        {
            for (j = 1; j <= 7; j++)
            {
                Transform newTile = Instantiate(tile, new Vector3(i, j, tile.position.z), transform.rotation) as Transform;
                boardTiles[i, j] = newTile;
            }
        }

        /* Draw the pawns based on the user type setted in the game settings.
           The buffalos are placed on one side of the board, the dogs and the cowboy on the other.
           In pvc mode with expert difficulty one of the dogs is randomly left out. */
        Transform pawn = null;
        // When the human is the cowboy, buffalos fill row 7, dogs sit on row 2 in columns 4, 5, 7
        // and 8, and the cowboy is at (6,2). When the human plays buffalos, the same layout uses
        // rows 1 and 6.
        if (isCowboy)
        {
            for (i = 1; i <= 11; i++)
            {
                pawn = Instantiate(buffalo, new Vector3(i, 7, buffalo.position.z), transform.rotation) as Transform;
                boardPawns[i, 7] = pawn;
            }

            int randNumber;
            int spot = 0;
            if (mode == 1 && ai.difficulty == 3)
            {
                // Random.Range(1, 5) yields 1..4 and picks one of the four dog columns to leave
                // empty. Outside expert pvc, spot stays 0, which matches no dog column.
                randNumber = Random.Range(1, 5);
                switch (randNumber)
                {
                    case 1:
                        spot = 4;
                        break;
                    case 2:
                        spot = 5;
                        break;
                    case 3:
                        spot = 7;
                        break;
                    case 4:
                        spot = 8;
                        break;
                }
            }
            for (i = 4; i <= 8; i++)
            {
                if (i != 6)
                {
                    if (mode == 1 && ai.difficulty == 3 && i == spot)
                    {
                        continue;
                    }
                    
                    pawn = Instantiate(dog, new Vector3(i, 2, dog.position.z), transform.rotation) as Transform;
                    boardPawns[i, 2] = pawn;
                }
            }

            pawn = Instantiate(cowboy, new Vector3(6, 2, cowboy.position.z), transform.rotation) as Transform;
            boardPawns[6, 2] = pawn;
        }
        else
        {
            for (i = 1; i <= 11; i++)
            {
                pawn = Instantiate(buffalo, new Vector3(i, 1, buffalo.position.z), transform.rotation) as Transform;
                boardPawns[i, 1] = pawn;
            }

            for (i = 4; i <= 8; i++)
            {
                if (i != 6)
                {
                    pawn = Instantiate(dog, new Vector3(i, 6, dog.position.z), transform.rotation) as Transform;
                    boardPawns[i, 6] = pawn;
                }
            }

            pawn = Instantiate(cowboy, new Vector3(6, 6, cowboy.position.z), transform.rotation) as Transform;
            boardPawns[6, 6] = pawn;
        }
    }

    /* Function that verifies the next turns of the users and compare them to the game rules.
       If the ending checker function has found a winner it blocks subsequent actions and 
       sets the winner panel active.
       Function returns an IEnumerator for the animated wait function for the enemy turn. */
    public virtual IEnumerator nextTurn()
    {
        // The counter rises on every call, including the first call from Start, so the first move
        // is turn 1.
        this.turn++;
        GameObject.Find("TurnCounterText").GetComponent<Text>().text = "Turno: " + turn;        
        switch (state)
        {
            case "your_turn":
                // Alpha 0.3 dims the panel of the side that is waiting; alpha 1 highlights the
                // side to move.
                Color yourPanelColor_1 = yourPanel.color;
                yourPanelColor_1.a = 0.3f;
                yourPanel.color = yourPanelColor_1;
                Color enemyPanelColor_1 = enemyPanel.color;
                enemyPanelColor_1.a = 1;
                enemyPanel.color = enemyPanelColor_1;
                state = "enemy_turn";
                break;
            case "enemy_turn":
                Color yourPanelColor_2 = yourPanel.color;
                yourPanelColor_2.a = 1;
                yourPanel.color = yourPanelColor_2;
                Color enemyPanelColor_2 = enemyPanel.color;
                enemyPanelColor_2.a = 0.3f;
                enemyPanel.color = enemyPanelColor_2;
                state = "your_turn";
                break;
            // The first call comes from the initial "wait" state. The buffalos always move first,
            // whichever side the human plays.
            default:
                if (!this.isCowboy)
                {
                    Color yourPanelColor_3 = yourPanel.color;
                    yourPanelColor_3.a = 1;
                    yourPanel.color = yourPanelColor_3;
                    Color enemyPanelColor_3 = enemyPanel.color;
                    enemyPanelColor_3.a = 0.3f;
                    enemyPanel.color = enemyPanelColor_3;
                    state = "your_turn";
                }
                else
                {
                    Color yourPanelColor_4 = yourPanel.color;
                    yourPanelColor_4.a = 0.3f;
                    yourPanel.color = yourPanelColor_4;
                    Color enemyPanelColor_4 = enemyPanel.color;
                    enemyPanelColor_4.a = 1;
                    enemyPanel.color = enemyPanelColor_4;
                    state = "enemy_turn";
                }
                break;
        }
        if ((state == "enemy_turn" && this.isCowboy) || (state == "your_turn" && !this.isCowboy))
            GameObject.Find("TurnText").GetComponent<Text>().text = "Tocca ai\nbufali";
        else if ((state == "enemy_turn" && !this.isCowboy) || (state == "your_turn" && this.isCowboy))
            GameObject.Find("TurnText").GetComponent<Text>().text = "Tocca al\ncowboy";
        else
            GameObject.Find("TurnText").GetComponent<Text>().text = "Fine partita";

        // check_endGame is evaluated first, so the end of the game is detected in both modes. The
        // AI moves afterwards only in pvc.
        if (!check_endGame() && state == "enemy_turn" && mode == 1)
        {
            /* Wait before the enemy move */
            yield return new WaitForSeconds(Random.Range(ai.MIN_ENEMY_WFS, ai.MAX_ENEMY_WFS + 1));
            /* Start the enemy turn */
            ai.enemyTurn();
        }
    }

    /* Function to check the correct behaviour of the user, based on game rules:
       1. Cowboy loses the game when a buffalo has reached the other side of the board.
       2. Buffalos lose the game when they can't move or when all of them are captured. */
    private bool check_endGame()
    {
        string winner = null;
        /* Counter for buffalos */
        int countB = 0;
        /* Blocked buffalos counter */
        int blocked = 0;
        int x;
        int y;
        for (x = 1; x <= 11; x++)
        {
            for (y = 1; y <= 7; y++)
            {
                if (boardPawns[x, y] && boardPawns[x, y].tag == "Buffalo")
                {
                    Transform buffalo = boardPawns[x, y];
                    
                    countB++;

                    /* Find the winner */
                    if ((!isCowboy && buffalo.position.y == 7) || (isCowboy && buffalo.position.y == 1))
                        winner = "buffalos";
                    else if ((!isCowboy && boardPawns[(int)buffalo.position.x, (int)(buffalo.position.y + 1)]) || 
                            (isCowboy && boardPawns[(int)buffalo.position.x, (int)(buffalo.position.y - 1)]))
                        blocked++;
                }
            }
        }
        // Having no buffalos left counts the same as having all of them blocked. A cowboy win is
        // recorded only when the human is the cowboy and the buffalos are about to move.
        if (countB == 0 || countB == blocked)
        {
            if (isCowboy && state == "enemy_turn")
                winner = "cowboy";
        }
        if (!string.IsNullOrEmpty(winner))
        {
            // Returning to "wait" leaves neither side with the turn.
            state = "wait";
            audioManager.playAudio("buffalo");
            endGamePanel.SetActive(true);
            switch (winner)
            {
                case "buffalos":
                    winnerBuffalosText.SetActive(true);
                    break;
                case "cowboy":
                    winnerCowboyText.SetActive(true);
                    break;
            }
            return true;
        }
        return false;
    }



    /* UNITY FUNCTIONS */

    /* Hide the panel and the winner panels.
       Draw the board and then start the nextTurn function to manage the turns. */
    public virtual void Start()
    {
        endGamePanel.SetActive(false);
        winnerBuffalosText.SetActive(false);
        winnerCowboyText.SetActive(false);
        // GetInt returns 0 for a missing key, so an unset mode falls back to 1 (pvc).
        if (PlayerPrefs.GetInt("mode") == 0)
            mode = 1;
        else
            mode = PlayerPrefs.GetInt("mode");
        // The board must exist before the first turn starts, because the AI scans boardPawns.
        drawBoard();
        StartCoroutine(nextTurn());
    }

    /* Assign at the class variables the related components.
       This is useful to make easier the code managing. */
    public virtual void Main()
    {
        audioManager = gameObject.GetComponent<AudioManager>();
        ai = gameObject.GetComponent<AI>();
        yourPanel = GameObject.Find("YourPanel").GetComponent<Image>();
        enemyPanel = GameObject.Find("EnemyPanel").GetComponent<Image>();
        endGamePanel = GameObject.Find("EndGamePanel");
        winnerBuffalosText = GameObject.Find("WinnerBuffalosText");
        winnerCowboyText = GameObject.Find("WinnerCowboyText");
    }
}
