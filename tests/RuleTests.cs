using System.Linq;
using UnityEngine;
using Xunit;

/* The rules that the jobs rest on: moves refused, the ends of the game, the computer's choice, wrong taps */
public class RuleTests
{
    /* Try a move that the rules refuse: nothing changes, then let the pawn go */
    private static void Refused(int x1, int y1, int x2, int y2)
    {
        string board = Play.Board();
        string state = Play.Game.state;
        Play.Do("click " + x1 + " " + y1, "click " + x2 + " " + y2, "wait 1");
        // Board and state are compared together, so a refused move neither shifts a pawn nor
        // passes the turn.
        Assert.Equal((board, state), (Play.Board(), Play.Game.state));
        // The first click left the pawn selected; a second click on it must clear the selection
        // before the next try.
        Play.Do("click " + x1 + " " + y1);
        Assert.Null(Play.Game.selectedPawn);
    }

    [Fact]
    public void CanMoveRefusesWhatTheRulesForbid()
    {
        Play.Start("button nav_1Pvs2P");
        Play.Move(3, 7, 3, 6);
        Play.Move(6, 2, 6, 3);
        Play.Move(1, 7, 1, 6);

        /* Dogs: over a pawn on a straight line and on both diagonals, onto row 1 or 7; the cowboy onto a dog */
        Refused(4, 2, 9, 2);
        Refused(8, 2, 6, 2);
        Refused(5, 2, 7, 4);
        Refused(7, 2, 5, 4);
        Refused(4, 2, 4, 1);
        Refused(8, 2, 3, 7);
        Refused(6, 3, 5, 2);
        Play.Move(4, 2, 4, 6);
        Assert.Equal("Dog", Play.Game.boardPawns[4, 6].tag);

        /* Buffalos: onto a pawn, backward, sideways, two cells */
        Refused(4, 7, 4, 6);
        Refused(3, 6, 3, 7);
        Refused(3, 6, 2, 6);
        Refused(3, 6, 3, 4);
        Play.Move(3, 6, 3, 5);
        Refused(4, 6, 2, 4);
        Play.Move(7, 2, 6, 2);
        Play.Move(1, 6, 1, 5);
        Refused(6, 2, 6, 5);
    }

    [Fact]
    public void CowboyWinsWhenNoBuffaloIsLeftOrAllAreBlocked()
    {
        /* No buffalo left */
        Play.Start("button nav_1PvsCPU", "button nav_Play 1", "wait 6");
        foreach ((int x, int y) in Play.Buffalos())
            Play.Remove(x, y);
        Play.Move(6, 2, 6, 3);
        Assert.Equal("wait", Play.Game.state);
        Assert.True(GameObject.Find("EndGamePanel") && GameObject.Find("WinnerCowboyText"));
        Assert.False(GameObject.Find("WinnerBuffalosText"));
        string board = Play.Board();
        // Once the game has ended, further waiting and moves leave the board as it is.
        Play.Do("wait 6");
        Play.Move(6, 3, 6, 4);
        Assert.Equal(board, Play.Board());

        /* The last buffalo blocked by a dog, at the buffalos' turn */
        Play.Start("button nav_1Pvs2P");
        foreach ((int x, int y) in Play.Buffalos().Where(p => p.x != 5))
            Play.Remove(x, y);
        Play.Move(5, 7, 5, 6);
        Assert.Equal("your_turn", Play.Game.state);
        Play.Move(5, 2, 5, 5);
        // The last buffalo cannot move, so the game ends at the buffalos' turn.
        Assert.Equal("wait", Play.Game.state);
        Assert.True(GameObject.Find("WinnerCowboyText"));
        Play.Move(5, 6, 4, 6);
        Assert.Null(Play.Game.selectedPawn);
    }

    /* At each difficulty the computer moves one buffalo one row down, never one whose cell ahead is taken */
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void ComputerMovesOneFreeBuffaloDown(int difficulty)
    {
        Play.Start("button nav_1PvsCPU", "button nav_Play " + difficulty);
        Game game = Play.Game;
        int dogs = new[] { 4, 5, 7, 8 }.Count(x => game.boardPawns[x, 2]);
        // Difficulty 3 starts with one dog fewer on row 2.
        Assert.Equal(difficulty == 3 ? 3 : 4, dogs);
        int column = new[] { 4, 5, 7, 8 }.First(x => game.boardPawns[x, 2]);
        // Only the buffalo of the first dog's column and the one in column 10 remain.
        foreach ((int x, int y) in Play.Buffalos().Where(p => p.x != column && p.x != 10))
            Play.Remove(x, y);

        int row = 0;
        for (int turn = 0; turn < 2; turn++)
        {
            var before = Play.Buffalos();
            Play.Do("wait 6");
            var after = Play.Buffalos();
            (int x, int y) gone = Assert.Single(before.Except(after));
            // Exactly one buffalo left its cell, and exactly one cell one row lower in the same
            // column filled.
            Assert.Equal((gone.x, gone.y - 1), Assert.Single(after.Except(before)));

            /* The dog stands in front of the buffalo of its column */
            if (turn == 0)
            {
                row = after.Single(p => p.x == column).y - 1;
                // With its cell ahead taken, that buffalo may not move on the second turn, so the
                // computer must move the other one, and the dog is still there at the end.
                Play.Move(column, 2, column, row);
            }
        }
        Assert.Equal("Dog", game.boardPawns[column, row].tag);
    }

    [Fact]
    public void WrongTapsDoNothing()
    {
        Play.Start("button nav_1PvsCPU", "button nav_Play 1");
        Game game = Play.Game;

        /* On a buffalo, during the computer's turn and during the user's, on an empty cell with nothing selected */
        Play.Do("click 1 7");
        Assert.Null(game.selectedPawn);
        Play.Do("wait 6");
        (int x, int y) buffalo = Play.Buffalos()[0];
        Play.Do("click " + buffalo.x + " " + buffalo.y, "click 3 4");
        Assert.Null(game.selectedPawn);
        Assert.Equal(0, Play.State(3, 4));

        /* On a cell that the selected cowboy may not reach */
        string board = Play.Board();
        Play.Do("click 6 2", "click 6 5", "wait 1");
        Assert.Equal(board, Play.Board());
        // The cowboy stays selected and the turn stays with the user.
        Assert.Equal(("your_turn", game.boardPawns[6, 2]), (game.state, game.selectedPawn));
    }
}
