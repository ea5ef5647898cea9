/*
 * Plays the game end to end through Player.Run commands, by way of Play, whose Start clears
 * PlayerPrefs, resets the frame time and the platform and reopens the engine on Player.Levels.
 * Each test then checks what a user would see: the loaded level, the board, texts, toggles, sounds
 * and saved settings. The tests share the engine's static state, so each begins with Play.Start,
 * and Play.cs turns off parallel runs. Game time moves only through frames, so waits are counted
 * in frames of Time.deltaTime.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/* One test for each thing the game does for its user, played from the menu as a user would */
public class JobTests
{
    [Fact]
    public void MenuAndNavigation()
    {
        Play.Start("button nav_1Pvs2P");
        // Level indexes follow Player.Levels: 0 menu, 1 difficulty, 2 game, 3 rules, 4 credits;
        // nav_1Pvs2P goes straight to the game with mode 2.
        Assert.Equal((2, 2), (Application.loadedLevel, Play.Game.mode));
        Play.Do("key Escape", "button nav_1PvsCPU");
        Assert.Equal(1, Application.loadedLevel);
        // The argument 2 is converted to nav_Play's parameter type and ends up saved as
        // difficulty, with the game in mode 1.
        Play.Do("button nav_Play 2");
        Assert.Equal((2, 2, 1), (Application.loadedLevel, PlayerPrefs.GetInt("difficulty"), Play.Game.mode));
        Play.Do("button nav_Menu", "button nav_Rules");
        Assert.Equal(3, Application.loadedLevel);
        Play.Do("key Escape", "button nav_Credits");
        Assert.Equal(4, Application.loadedLevel);
        Play.Do("key Escape");
        Assert.Equal(0, Application.loadedLevel);

        /* Escape held for some frames on the rules goes back to the menu and no further */
        Play.Do("button nav_Rules");
        // Escape held for five frames: GetKeyDown fires only in the first, as each frame copies
        // held into Input.last, so the rules level goes back to the menu and the menu does not
        // then quit.
        Input.held.Add(KeyCode.Escape);
        for (int i = 0; i < 5; i++)
            Engine.Frame();
        Input.held.Clear();
        Assert.Equal((0, false), (Application.loadedLevel, Engine.quit));

        // Console output is captured because the stub's OpenURL only writes the URL, and it is
        // restored before asserting.
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        // The URL keeps its colon and slashes because Run splits a line into at most three words.
        Play.Do("button nav_OpenUrl https://example.org/buffalos");
        Console.SetOut(console);
        Assert.Contains("open https://example.org/buffalos", output.ToString());

        Assert.False(Engine.quit);
        // Escape on the menu calls Application.Quit, which the stub records by setting
        // Engine.quit.
        Play.Do("key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void GameAgainstTheComputer()
    {
        Play.Start("button nav_1PvsCPU", "button nav_Play 1");
        Game game = Play.Game;
        // 77 is 11 columns by 7 rows of tiles, counted among active objects so that the inactive
        // Tile prefab is left out.
        Assert.Equal(77, Engine.objects.Count(g => g.activeInHierarchy && g.GetComponent<Tile>()));
        // Row 7 comes first: eleven buffalos on row 7, and on row 2 dogs at x 4, 5, 7 and 8 with
        // the cowboy at x 6.
        Assert.Equal("BBBBBBBBBBB/.........../.........../.........../.........../...DDCDD.../...........", Play.Board());
        Assert.Equal(("Turno: 1", "Tocca ai\nbufali"), (Play.Text("TurnCounterText"), Play.Text("TurnText")));
        Assert.Equal((0.3f, 1f), (GameObject.Find("YourPanel").GetComponent<Image>().color.a, GameObject.Find("EnemyPanel").GetComponent<Image>().color.a));

        /* The computer waits 2 to 5 seconds, then starts one buffalo down: its two tiles in state 1, with a click */
        double start = Engine.time;
        // Frames run until a top-row tile leaves state 0, capped at 6 seconds so a computer that
        // never moves fails the range check instead of looping.
        while (Enumerable.Range(1, 11).All(x => Play.State(x, 7) == 0) && Engine.time - start < 6)
            Engine.Frame();
        // The upper bound leaves a few frames of slack over 5 seconds, since time only advances in
        // steps of Time.deltaTime.
        Assert.InRange(Engine.time - start, 2, 5.05);
        int column = Enumerable.Range(1, 11).Single(x => Play.State(x, 7) == 1);
        Assert.Equal(1, Play.State(column, 6));
        Assert.True(Play.Audio.audio_click.isPlaying);
        Play.Do("wait 1");
        Assert.Equal(("Turno: 2", "Tocca al\ncowboy"), (Play.Text("TurnCounterText"), Play.Text("TurnText")));

        /* The user selects the cowboy, lets it go, then moves it */
        Play.Do("click 6 2");
        // A first tap on the cowboy selects it and marks its tile with state 1; the second tap
        // clears both.
        Assert.Equal((1, game.boardPawns[6, 2]), (Play.State(6, 2), game.selectedPawn));
        Play.Do("click 6 2");
        Assert.Equal(0, Play.State(6, 2));
        Assert.Null(game.selectedPawn);
        Play.Move(6, 2, 6, 3);
        Assert.Equal("Cowboy", game.boardPawns[6, 3].tag);
        Assert.Equal("enemy_turn", game.state);
    }

    [Fact]
    public void MovingAndCapturing()
    {
        Play.Start("button nav_1Pvs2P");
        Game game = Play.Game;
        // Turns alternate, buffalos first: buffalo, dog diagonally from 8,2 to 11,5, buffalo,
        // cowboy, buffalo, leaving the buffalo at 6,4 right above the cowboy at 6,3.
        Play.Move(6, 7, 6, 6);
        Play.Move(8, 2, 11, 5);
        Play.Move(6, 6, 6, 5);
        Play.Move(6, 2, 6, 3);
        Play.Move(6, 5, 6, 4);
        Assert.Equal("BBBBB.BBBBB/.........../..........D/.....B...../.....C...../...DD.D..../...........", Play.Board());

        /* The cowboy glides onto the buffalo, captures it, then the turn passes */
        Transform cowboy = game.boardPawns[6, 3];
        Transform buffalo = game.boardPawns[6, 4];
        // With no wait, only the frame after each click has run, so the cowboy is still gliding
        // between rows 3 and 4 and the turn has not passed.
        Play.Do("click 6 3", "click 6 4");
        Assert.InRange(cowboy.position.y, 3.01f, 3.99f);
        Assert.Equal("your_turn", game.state);
        Play.Do("wait 1");
        // The captured buffalo has been destroyed, so its Transform converts to false.
        Assert.False(buffalo);
        Assert.True(Play.Audio.audio_buffalo.isPlaying);
        Assert.Equal((cowboy, 10), (game.boardPawns[6, 4], Play.Buffalos().Count));
        Assert.Equal("enemy_turn", game.state);

        /* At a low frame rate a pawn still comes to rest on its cell */
        Time.deltaTime = 0.05f;
        // wait 1 still runs 60 frames, now 3 seconds of game time, in steps of 0.05.
        Play.Move(5, 7, 5, 6);
        Assert.Equal(("Buffalo", "your_turn"), (game.boardPawns[5, 6].tag, game.state));
    }

    [Fact]
    public void BuffalosWinOnRowOne()
    {
        Play.Start("button nav_1Pvs2P");
        Game game = Play.Game;
        // The buffalo in column 1 steps from row 7 down to row 1 in six moves; between them the
        // cowboy goes from 6,2 to 6,3 and back to pass the turn, five times, with no cowboy move
        // after the last buffalo step.
        for (int y = 7; y > 1; y--)
        {
            Play.Move(1, y, 1, y - 1);
            if (y > 2)
                Play.Move(6, y % 2 == 1 ? 2 : 3, 6, y % 2 == 1 ? 3 : 2);
        }
        Assert.Equal("wait", game.state);
        Assert.True(GameObject.Find("EndGamePanel") && GameObject.Find("WinnerBuffalosText"));
        Assert.False(GameObject.Find("WinnerCowboyText"));
        Assert.True(Play.Audio.audio_buffalo.isPlaying);

        // Once the game is over, in state wait, a move leaves the board unchanged and nothing
        // stays selected.
        string board = Play.Board();
        Play.Move(6, 2, 6, 3);
        Assert.Equal(board, Play.Board());
        Assert.Null(game.selectedPawn);
    }

    [Fact]
    public void TwoPlayersOnOnePhone()
    {
        // After 6 seconds all eleven buffalos are still on row 7, so in two-player mode no
        // computer moves them.
        Play.Start("button nav_1Pvs2P", "wait 6");
        Game game = Play.Game;
        Assert.Equal(11, Play.Buffalos().Count(p => p.y == 7));
        Play.Move(3, 7, 3, 6);
        Assert.Equal("Buffalo", game.boardPawns[3, 6].tag);
        Assert.Equal(("your_turn", "Tocca al\ncowboy"), (game.state, Play.Text("TurnText")));
        // The dog goes three rows straight, from 5,2 to 5,5.
        Play.Move(5, 2, 5, 5);
        Assert.Equal(("enemy_turn", "Tocca ai\nbufali"), (game.state, Play.Text("TurnText")));
    }

    [Fact]
    public void SoundSetting()
    {
        // The Sound toggle starts on, so one toggle turns sound off, saves audioEnabled as 0 and
        // sets the music volume to 0.
        Play.Start("toggle Sound");
        AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
        Assert.Equal(("0", 0f), (PlayerPrefs.GetString("audioEnabled"), music.volume));
        // The setting carries to the game level: its Sound toggle starts off, and a tap on a
        // buffalo plays no click.
        Play.Do("button nav_1Pvs2P", "click 3 7");
        Assert.False(GameObject.Find("Sound").GetComponent<Toggle>().isOn);
        Assert.False(Play.Audio.audio_click.isPlaying);

        // Turning sound back on restores the music volume of 0.5 that the menu builder set.
        Play.Do("toggle Sound", "click 3 7");
        Assert.Equal(("1", 0.5f), (PlayerPrefs.GetString("audioEnabled"), music.volume));
        Assert.True(Play.Audio.audio_click.isPlaying);
    }

    [Fact]
    public void MusicPlaysOnAcrossLevels()
    {
        Play.Start();
        GameObject music = GameObject.Find("Music");
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
        Play.Do("button nav_Credits");
        // The Music object outlives level loads; back on the menu, whose builder makes another, it
        // is still the only active object with that tag.
        Assert.Same(music, GameObject.Find("Music"));
        Play.Do("button nav_Menu");
        Assert.Same(music, Assert.Single(GameObject.FindGameObjectsWithTag("Music")));
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void LastMoveHighlight()
    {
        Play.Start("button nav_1Pvs2P");
        Play.Move(3, 7, 3, 6);
        // After a move both the start and the destination tile are in state 2.
        Assert.Equal((2, 2), (Play.State(3, 7), Play.State(3, 6)));
        Play.Do("toggle LastMove");
        // Turning LastMove off saves lastMove as 0 and clears both marks.
        Assert.Equal(("0", 0, 0), (PlayerPrefs.GetString("lastMove"), Play.State(3, 7), Play.State(3, 6)));
        Play.Do("button nav_Menu", "button nav_1Pvs2P");
        // Loading the game level again reads the saved setting into the new toggle.
        Assert.False(GameObject.Find("LastMove").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void Share()
    {
        Play.Start("button OnShareButtonPressed");
        // The last call recorded on currentActivity is the one that starts the share intent.
        string started = AndroidJavaClass.currentActivity.calls.Last();
        Assert.Equal("startActivity(android.content.Intent setAction(android.intent.action.SEND) "
            + "putExtra(android.intent.extra.TEXT, Gioca a \"Buffalos\" - https://play.google.com/store/apps/details?id=com.quavilio.buffalos) "
            + "setType(text/plain))", started);

        int count = AndroidJavaClass.currentActivity.calls.Count;
        // On a platform other than Android the button records no further call.
        Application.platform = RuntimePlatform.LinuxPlayer;
        Play.Do("button OnShareButtonPressed");
        Assert.Equal(count, AndroidJavaClass.currentActivity.calls.Count);
    }
}
