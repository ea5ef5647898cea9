using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/* Starts the game afresh from the player's levels and plays it through the player's commands */
public static class Play
{
    public static void Start(params string[] commands)
    {
        // Saved preferences are wiped so nothing carries over between tests, which share this
        // state and so run one at a time.
        PlayerPrefs.DeleteAll();
        Time.deltaTime = 1f / 60;
        Application.platform = RuntimePlatform.Android;
        Engine.Open(Player.Levels);
        Do(commands);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Player.Run(command);
    }

    /* Tap a pawn, then its destination, and let it glide */
    public static void Move(int x1, int y1, int x2, int y2)
    {
        Do("click " + x1 + " " + y1, "click " + x2 + " " + y2, "wait 1");
    }

    public static Game Game
    {
        get { return GameObject.Find("Main Camera").GetComponent<Game>(); }
    }

    public static AudioManager Audio
    {
        get { return GameObject.Find("Main Camera").GetComponent<AudioManager>(); }
    }

    public static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    /* Rows 7 down to 1, B, D and C for the pawns */
    public static string Board()
    {
        // Seven rows of eleven cells joined by "/"; a lone dog at x 4 reads "...D......." in its
        // row.
        return string.Join("/", Enumerable.Range(1, 7).Reverse().Select(y => string.Concat(Enumerable.Range(1, 11)
            .Select(x => Game.boardPawns[x, y] ? Game.boardPawns[x, y].tag[0] : '.'))));
    }

    public static List<(int x, int y)> Buffalos()
    {
        return Enumerable.Range(1, 11).SelectMany(x => Enumerable.Range(1, 7).Select(y => (x, y)))
            .Where(p => Game.boardPawns[p.x, p.y] && Game.boardPawns[p.x, p.y].tag == "Buffalo").ToList();
    }

    public static int State(int x, int y)
    {
        Tile tile = Game.boardTiles[x, y].GetComponent<Tile>();
        return tile.state_1.activeSelf ? 1 : tile.state_2.activeSelf ? 2 : 0;
    }

    /* Take a pawn off the board, to set up a position */
    public static void Remove(int x, int y)
    {
        Object.Destroy(Game.boardPawns[x, y].gameObject);
        // Destroy waits for the end of the frame, so the slot is cleared now for Board and
        // Buffalos to see the pawn gone.
        Game.boardPawns[x, y] = null;
    }
}
