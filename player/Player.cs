/* The player, the game's start: it builds each level's objects as the Unity scenes would hold them,
   runs the stand-in loop of stubs/ and takes typed commands, one a line; after each, one frame runs
   and the screen is printed as text. */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects of each level, drives the engine loop from lines read on standard input, and
/// prints the live scene after each command. Main opens the engine on Levels, then hands each line
/// to Run, which applies one command and steps one or more frames; a failing command is reported
/// and the loop goes on. Print lists the active root objects by their second component and draws
/// the board when the level's camera holds a Game. The level builders are called by Engine.Load,
/// which then wakes and starts whatever components they added.
/// </summary>
public static class Player
{
    /* The levels as Navigation loads them: menu, difficulty, game, rules, credits */
    public static readonly Action[] Levels = { Menu, () => Camera(), Board, () => Camera(), () => Camera() };

    public static void Main()
    {
        // Open loads level 0, the menu, so the first Print shows it.
        Engine.Open(Levels);
        Print();
        string line;
        // The loop ends at end of input or once Application.Quit sets Engine.quit, as Escape on
        // the menu does in the tests.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // GetBaseException unwraps the TargetInvocationException that MethodInfo.Invoke
                // wraps around an exception thrown by a script method called through button.
                Console.WriteLine("can't do '" + line + "': " + e.GetBaseException().Message);
            }
            // Printed after a failed command too, so each input line is followed by the current
            // screen.
            Print();
        }
    }

    /* click X Y, button METHOD [ARG], toggle NAME, key Escape, wait S */
    public static void Run(string line)
    {
        // At most three words, and the third keeps its spaces, so the rest of a button line
        // reaches the method whole, such as a URL; an empty line gives no words, and words[0] then
        // throws, which Main reports.
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        switch (words[0])
        {
            case "click":
                // Cells are matched against transform positions, so X and Y are board coordinates,
                // as in click 6 2.
                Vector2 cell = new Vector2(int.Parse(words[1]), int.Parse(words[2]));
                foreach (Component c in Engine.Live())
                {
                    // Only the first live component at that position with a public parameterless
                    // OnMouseDown receives the click; Transforms and others lacking one are passed
                    // over because Send returns false.
                    if ((Vector2)c.transform.position == cell && Engine.Send(c, "OnMouseDown"))
                        break;
                }
                break;
            case "button":
                // The first live component, in the order components were added, whose type has a
                // public method of that name; First throws when there is none.
                Component target = Engine.Live().First(c => c.GetType().GetMethod(words[1]) != null);
                MethodInfo method = target.GetType().GetMethod(words[1]);
                // Each parameter gets words[2] converted to its type, so button nav_Play 2 passes
                // the int 2; a method without parameters gets an empty array, while one with
                // parameters and no third word fails on words[2].
                method.Invoke(target, method.GetParameters().Select(p => Convert.ChangeType(words[2], p.ParameterType)).ToArray());
                break;
            case "toggle":
                // Find only sees active objects; flipping isOn fires the onValueChanged that the
                // level builder wired.
                Toggle toggle = GameObject.Find(words[1]).GetComponent<Toggle>();
                toggle.isOn = !toggle.isOn;
                break;
            case "key":
                /* Down for a frame, then up for one */
                Input.held.Add(Enum.Parse<KeyCode>(words[1]));
                // The key is held in the first frame only, where GetKeyDown is true; the second
                // frame, with held cleared, copies the empty set into Input.last, so a later key
                // command counts as a new press.
                frames = 2;
                break;
            case "wait":
                // Fixed at 60 frames a second: wait 1 runs 60 frames and wait 0.5 runs 30, and
                // with Time.deltaTime at 0.05 wait 1 advances 3 seconds of game time. The
                // invariant culture makes the decimal separator a dot.
                frames = (int)Math.Round(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) * 60);
                break;
            default:
                throw new ArgumentException("no such command");
        }
        // Stops early if a frame quits; clearing held after each frame keeps a key down for one
        // frame.
        for (int i = 0; i < frames && !Engine.quit; i++)
        {
            Engine.Frame();
            Input.held.Clear();
        }
    }

    /* The level, its texts, toggles, panels and music, and on the game level the board */
    public static void Print()
    {
        Console.WriteLine("== level " + Application.loadedLevel);
        // Only active roots are listed, so the audio sources under the camera and the inactive
        // Prefabs hierarchy are left out.
        foreach (GameObject g in Engine.objects.Where(g => g.parent == null && g.activeInHierarchy))
        {
            // Index 0 is the Transform that the GameObject constructor adds, so the second
            // component picks the line: an object with only a Transform prints its name, and one
            // whose second component is of another type, such as the camera's Navigation, prints
            // nothing.
            Component c = g.components.ElementAtOrDefault(1);
            if (c == null)
                Console.WriteLine(g.name);
            else if (c is Text text)
                Console.WriteLine(g.name + ": " + text.text.Replace("\n", "\\n"));
            else if (c is Toggle toggle)
                Console.WriteLine(g.name + ": " + (toggle.isOn ? "on" : "off"));
            else if (c is Image image)
                Console.WriteLine(g.name + ": alpha " + image.color.a);
            else if (c is AudioSource audio)
                Console.WriteLine(g.name + ": " + (audio.isPlaying ? "playing" : "stopped") + ", volume " + audio.volume);
        }
        Game game = GameObject.Find("Main Camera").GetComponent<Game>();
        // Each level has a Main Camera; with no Game on it, or no tile yet at 1,1, there is no
        // board to draw.
        if (!game || !game.boardTiles[1, 1])
            return;
        // Header for x 1 to 11, one units digit per column.
        Console.WriteLine("  12345678901");
        // Row 7 is printed first, so row 1 is at the bottom, and x runs from 1 to 11 left to
        // right.
        for (int y = 7; y >= 1; y--)
        {
            string row = y + " ";
            for (int x = 1; x <= 11; x++)
            {
                Tile tile = game.boardTiles[x, y].GetComponent<Tile>();
                // A pawn shows the first letter of its tag, B, D or C; an empty cell shows * when
                // state_1 is active, otherwise + when state_2 is, otherwise a dot.
                row += game.boardPawns[x, y] ? game.boardPawns[x, y].tag.Substring(0, 1)
                    : tile.state_1.activeSelf ? "*" : tile.state_2.activeSelf ? "+" : ".";
            }
            Console.WriteLine(row);
        }
    }

    /* Every level's camera, with Navigation and the level's own components */
    private static GameObject Camera()
    {
        // Named so that GameObject.Find("Main Camera") in Print reaches it on each level.
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Navigation>();
        return camera;
    }

    private static AudioManager Audio(GameObject camera)
    {
        AudioManager audio = camera.AddComponent<AudioManager>();
        // The sources are children of the camera, so Print does not list them and they go with it
        // when the next level loads.
        audio.audio_click = new GameObject("click", camera).AddComponent<AudioSource>();
        audio.audio_buffalo = new GameObject("buffalo", camera).AddComponent<AudioSource>();
        return audio;
    }

    private static void Menu()
    {
        GameObject camera = Camera();
        AudioManager audio = Audio(camera);
        camera.AddComponent<IntentShareButtonEvent>();
        new GameObject("Sound").AddComponent<Toggle>().onValueChanged = audio.toggleAudio;
        GameObject music = new GameObject("Music") { tag = "Music" };
        AudioSource source = music.AddComponent<AudioSource>();
        source.volume = 0.5f;
        // The source's volume is set to 0.5 before any script runs, since Engine.Load wakes
        // components only after the builder returns.
        music.AddComponent<Music>().audio_music = source;
    }

    private static void Board()
    {
        GameObject camera = Camera();
        AudioManager audio = Audio(camera);
        camera.AddComponent<AI>();
        Game game = camera.AddComponent<Game>();
        LastMove lastMove = camera.AddComponent<LastMove>();
        new GameObject("Sound").AddComponent<Toggle>().onValueChanged = audio.toggleAudio;
        new GameObject("LastMove").AddComponent<Toggle>().onValueChanged = lastMove.toggle;
        new GameObject("YourPanel").AddComponent<Image>();
        new GameObject("EnemyPanel").AddComponent<Image>();
        // These have only a Transform, so Print shows just their names while they are active.
        new GameObject("EndGamePanel");
        new GameObject("WinnerBuffalosText");
        new GameObject("WinnerCowboyText");
        new GameObject("TurnCounterText").AddComponent<Text>();
        new GameObject("TurnText").AddComponent<Text>();

        /* Prefabs, kept out of the level */
        GameObject prefabs = new GameObject("Prefabs") { activeSelf = false };
        // Children of the inactive Prefabs root are inactive in the hierarchy, so Live skips them
        // and Awaken does not wake them; Instantiate copies them without a parent, so the copies
        // are active.
        GameObject tile = new GameObject("Tile", prefabs);
        Tile states = tile.AddComponent<Tile>();
        states.state_0 = new GameObject("state_0", tile);
        // Only state_0 starts active; Print and the tests read state_1 and state_2 to tell a
        // marked tile.
        states.state_1 = new GameObject("state_1", tile) { activeSelf = false };
        states.state_2 = new GameObject("state_2", tile) { activeSelf = false };
        game.tile = tile.transform;
        game.cowboy = Pawn(prefabs, "Cowboy");
        game.dog = Pawn(prefabs, "Dog");
        game.buffalo = Pawn(prefabs, "Buffalo");
    }

    private static Transform Pawn(GameObject prefabs, string tag)
    {
        // The tag is also the name, and its first letter is what Print shows on the board.
        GameObject pawn = new GameObject(tag, prefabs) { tag = tag };
        pawn.AddComponent<Pawn>();
        return pawn.transform;
    }
}
