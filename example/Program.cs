// The start: the host's part of the Unity player in a console. It registers scene 0, runs frames of
// 1/60 s, turns typed commands into keys, the pointer and button presses, and prints a status line
// after each command.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the game from a console: Main builds scene 0 through Begin, then feeds each input line to
/// Command until input ends or Application.quitting fires. Command either changes Input state or
/// picks a menu action, runs PlayerLoop frames of 1/60 s with that action only in the first frame,
/// and returns Status, a one-line summary read from the live objects. Find returns the first live
/// object of a type, or null when there is none.
/// </summary>
public static class Program
{
    const float FrameTime = 1 / 60f;
    static bool quit;

    public static void Main()
    {
        // Invariant culture as the default keeps float.Parse and the 0.00 formats on a dot decimal
        // point regardless of the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        // QuitGame reaches Application.Quit, which raises quitting; the loop then stops after
        // printing that command's status.
        Application.quitting += () => quit = true;
        Begin();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    public static void Begin()
    {
        // The scene must be registered before LoadScene, which first destroys all root objects and
        // then runs the registered builder.
        SceneManager.scenes[0] = GameScene.Build;
        SceneManager.LoadScene(0);
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();
    }

    // runs at least one frame; a button acts in the first frame, after its Start calls
    public static string Command(string line)
    {
        // An empty line leaves no words, so word[0] throws IndexOutOfRangeException and the usage
        // text comes back.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Action button = null;
        float seconds = 0;
        try
        {
            switch (word[0])
            {
                case "start":
                    button = () => Find<MainMenu>().StartGame();
                    break;
                case "quit":
                    button = () => Find<MainMenu>().QuitGame();
                    break;
                case "retry":
                    button = () => Find<Retry>().ReloadScene();
                    break;
                case "upgrade":
                    // Parsed now rather than inside the action, so a bad number is caught here
                    // instead of being logged during the frame.
                    int chosen = int.Parse(word[1]);
                    button = () => Find<XPandUpgrades>().ApplyUpgrade(chosen);
                    break;
                case "hold":
                    Input.keysHeld.Add(word[1] == "a" ? KeyCode.A : word[1] == "d" ? KeyCode.D : throw new FormatException());
                    break;
                case "release":
                    // Clears every held key, A and D alike.
                    Input.keysHeld.Clear();
                    break;
                case "mouse":
                    Input.mousePosition = new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0);
                    break;
                case "wait":
                    seconds = float.Parse(word[1]);
                    break;
                default:
                    throw new FormatException();
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return "unknown command: " + line + " (start, quit, retry, upgrade N, hold a, hold d, release, mouse X Y, wait S)";
        }
        // i == 0 forces one frame even for wait 0; wait 1 gives Math.Round(60) = 60 frames, and
        // wait 0.02 gives Math.Round(1.2) = 1.
        for (int i = 0; i == 0 || i < Math.Round(seconds / FrameTime); i++)
        {
            PlayerLoop.Frame(FrameTime, i == 0 ? button : null);
        }
        return Status();
    }

    // what the screen would show
    public static string Status()
    {
        PlayerActions p = Find<PlayerActions>();
        XPandUpgrades xp = Find<XPandUpgrades>();
        DeathUI cell = GameScene.Get<GameObject>(p, "cell").GetComponent<DeathUI>();
        string offered = XPandUpgrades.isUpgrading ? string.Join(",", Enumerable.Range(1, 3).Select(i => GameScene.Get<GameObject>(xp, "setUpgrade" + i).name)) : "off";
        float[] buildings = GameObject.FindGameObjectsWithTag("Building").Select(b => b.transform.position.x).ToArray();
        string people = string.Join(" ", UnityEngine.Object.FindObjectsOfType<NpcBaseMove>().Select(n =>
            (n is PoliceMove ? "police " : "passer-by ") + n.transform.position.x.ToString("0.0") + " " + GameScene.Get<NpcBaseMove.State>(n, "currentState")));
        // Clips are read and then cleared, so each status lists only the sounds asked for since
        // the previous command.
        AudioSource[] sources = UnityEngine.Object.FindObjectsOfType<AudioSource>();
        string sounds = string.Join(" ", sources.SelectMany(a => a.played).Select(c => c.name));
        foreach (AudioSource a in sources)
        {
            a.played.Clear();
        }
        return $"t {Time.time:0.00} | player x {p.transform.position.x:0.00} health {p.health}/{p.maxHealth} speed {p.moveSpeed:0.00} arm {p.arm.transform.rotation.eulerAngles.z:0}"
            + $" | camera x {Camera.main.transform.position.x:0.00} size {Camera.main.orthographicSize:0.00} | level {xp.currentLevel} xp {xp.currentXP}/{xp.levelUpXP}"
            + $" | menu {On(Find<MainMenu>().mainMenu.activeSelf)} upgrades {offered} cell {On(cell.gameObject.activeSelf)} busted {On(cell.busted.activeInHierarchy)} retry {On(cell.retryButton.activeInHierarchy)}"
            + $" | buildings {buildings.Min():0}..{buildings.Max():0} | {people} | sounds {sounds}";
    }

    static string On(bool shown)
    {
        return shown ? "on" : "off";
    }
}
