// The host program: it builds the menu (build index 0) and game (build index 1) scenes in code, as Unity's scene files would,
// wires the buttons and animation events, then plays from typed commands and prints the screen as text after each.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    // Every level's map: # wall, o litter, G goal, X obstacle, P the player's start at (0, 0),
    // T the trigger of door 1; door 2 answers to another trigger
    static readonly string[] map =
    {
        "#####1##",
        "#..To.G#",
        "#P....X#",
        "#o###2##",
        "########",
    };
    const int wallLayer = 6;

    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Register();
        SceneManager.LoadSceneAsync(0);
        Wait(1);
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line.Trim());
            Print();
        }
    }

    public static void Register()
    {
        SceneManager.builders[0] = BuildMenu;
        SceneManager.builders[1] = BuildGame;
    }

    // One command: a key down for a frame, a click, or a wait; keys and clicks are followed by 1 s of frames
    public static void Run(string command)
    {
        string[] words = command.Split(' ', 2);
        if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], CultureInfo.InvariantCulture, out float seconds))
        {
            Wait(seconds);
            return;
        }
        if (words[0] == "click" && words.Length == 2)
        {
            Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == words[1]);
            if (button == null || !button.interactable)
            {
                Console.WriteLine(words[1] + (button == null ? " is not on screen" : " can't be clicked"));
            }
            else
            {
                // As in Unity's event system, what a button's call throws is written out and play goes on
                try
                {
                    button.onClick();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
                }
            }
        }
        else if (command.Length == 1 && "wasdq".Contains(command))
        {
            Input.Press(command);
        }
        else
        {
            Console.WriteLine("unknown command: " + command);
            return;
        }
        Wait(1);
    }

    static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
        {
            Engine.Frame();
        }
    }

    // The screen as text
    static void Print()
    {
        Console.WriteLine("== scene " + SceneManager.loadedScene);
        foreach (TextMeshProUGUI text in Object.FindObjectsOfType<TextMeshProUGUI>())
        {
            Console.WriteLine("text " + Path(text.transform) + ": " + text.text);
        }
        foreach (Button button in Object.FindObjectsOfType<Button>())
        {
            Console.WriteLine("button " + button.gameObject.name + (button.interactable ? "" : " (locked)"));
        }
        foreach (Animator anim in Object.FindObjectsOfType<Animator>())
        {
            Console.WriteLine("anim " + Path(anim.transform) + ": " + anim);
        }
        foreach (HingeJoint2D hinge in Object.FindObjectsOfType<HingeJoint2D>())
        {
            Console.WriteLine("door " + hinge.gameObject.name + " limits " + hinge.limits.min + " " + hinge.limits.max);
        }
        GameObject player = GameObject.Find("Player");
        if (player)
        {
            Transform t = player.transform;
            Console.WriteLine($"player at {t.position.x:0.00} {t.position.y:0.00} scale {t.localScale.x:0.00} turned {t.rotation.eulerAngles.z}"
                + (PlayerMovement.canReset ? "" : ", spinning: no reset"));
            Vector3 camera = GameObject.Find("Main Camera").transform.position;
            Console.WriteLine($"camera at {camera.x:0.00} {camera.y:0.00}");
            Console.WriteLine($"level {system.currentLevel + 1} score {system.currentScore} of {system.totalScore}");
        }
        Console.WriteLine("stars " + string.Join(" ", StarScript.starCount));
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        GameObject obj = new GameObject(name);
        obj.tag = tag;
        obj.transform.parent = parent;
        obj.transform.position = new Vector3(x, y);
        return obj;
    }

    // An inactive object that shows when a scene's script calls for it
    static GameObject Panel(string name)
    {
        GameObject panel = Make(name);
        panel.AddComponent<Animator>();
        panel.SetActive(false);
        return panel;
    }

    // The menu: ten level buttons, the music, the star total and the fade panel
    static void BuildMenu()
    {
        GameObject fade = Panel("Fade");
        GameObject quota = Make("StarReq");
        Make("Quota", quota.transform).AddComponent<TextMeshProUGUI>();
        quota.SetActive(false);
        for (int n = 1; n <= 10; n++)
        {
            GameObject level = Make(n.ToString(), null, 0, -2 * n, "lvlButton");
            level.AddComponent<Animator>();
            ButtonScript script = level.AddComponent<ButtonScript>();
            script.starReq = quota;
            level.AddComponent<Button>().onClick = () => script.Play(fade);
        }
        Make("Music", tag: "Music").AddComponent<ButtonScript>();
        GameObject star = Make("Star", Make("StarTotal").transform);
        star.AddComponent<StarScript>().txt = star.AddComponent<TextMeshProUGUI>();
    }

    // The game: the system with ten levels, the player, camera, timer, Reset button and end panel
    static void BuildGame()
    {
        GameObject fade = Panel("Fade");
        GameObject holder = Make("System");
        system game = holder.AddComponent<system>();
        game.fadePanel = fade;
        game.trashPieces = new[] { "Bottle", "Can", "Wrapper", "Bag" }.Select(Litter).ToArray();
        game.levels = new LevelClass[10];
        for (int i = 0; i < 10; i++)
        {
            game.levels[i] = new LevelClass
            {
                level = BuildLevel("Level" + (i + 1)),
                setScore = map.Sum(row => row.Count(c => c == 'o')),
                timeScores = new[] { new Vector3(1, 0, 0), new Vector3(0, 15, 0), new Vector3(0, 8, 0) },
            };
        }

        GameObject player = Make("Player", tag: "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<Collider2D>().size = new Vector2(0.8f, 0.8f);
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.speed = 10;
        movement.detectionSize = new Vector2(0.3f, 0.8f);
        movement.layering = 1 << wallLayer;

        GameObject camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        CameraMovement follow = camera.AddComponent<CameraMovement>();
        follow.MinMaxX = Enumerable.Repeat(new Vector2(0, 3), 10).ToArray();
        follow.MinMaxY = Enumerable.Repeat(new Vector2(0, 0), 10).ToArray();

        GameObject clock = Make("Timer");
        clock.AddComponent<TextMeshProUGUI>();
        TimerScript timer = clock.AddComponent<TimerScript>();
        GameObject reset = Make("Reset");
        ButtonScript resetScript = reset.AddComponent<ButtonScript>();
        reset.AddComponent<Button>().onClick = resetScript.reset;

        // The end panel: the time, the fact text first in the star chain, three stars, Next and Menu
        GameObject panel = Panel("EndPanel");
        timer.timer = Make("Time", panel.transform).AddComponent<TextMeshProUGUI>();
        GameObject factText = Make("Fact", panel.transform);
        StarScript fact = factText.AddComponent<StarScript>();
        fact.txt = factText.AddComponent<TextMeshProUGUI>();
        StarScript last = fact;
        for (int i = 1; i <= 3; i++)
        {
            GameObject star = Make("Star" + i, panel.transform, tag: "Star");
            star.AddComponent<Animator>();
            last = last.nextStar = star.AddComponent<StarScript>();
        }
        game.endPanel = panel;
        AnimationEvents events = holder.AddComponent<AnimationEvents>();
        events.panel = panel;
        events.first = fact;
        events.last = last;
        events.player = movement;
        Make("Next", panel.transform).AddComponent<Button>().onClick = events.Next;
        Make("Menu", panel.transform).AddComponent<Button>().onClick = game.returnTitle;
    }

    // A litter prefab: an inactive holder with an Animator, and under it the trigger that is picked up
    static GameObject Litter(string name)
    {
        GameObject piece = Make(name, tag: "Holder");
        piece.AddComponent<Animator>();
        Collider2D trigger = Make("Item", piece.transform, tag: "CollectMe").AddComponent<Collider2D>();
        trigger.isTrigger = true;
        trigger.size = new Vector2(0.5f, 0.5f);
        piece.SetActive(false);
        return piece;
    }

    // A level from the map, inactive until the system shows it; the litter tiles go on its Trash tilemap
    static GameObject BuildLevel(string name)
    {
        GameObject level = Make(name);
        Tilemap trash = Make("Trash", level.transform, tag: "Trash").AddComponent<Tilemap>();
        int startRow = Array.FindIndex(map, row => row.Contains('P'));
        int startColumn = map[startRow].IndexOf('P');
        for (int row = 0; row < map.Length; row++)
        {
            for (int column = 0; column < map[row].Length; column++)
            {
                char c = map[row][column];
                int x = column - startColumn;
                int y = startRow - row;
                if (c == 'o')
                {
                    trash.SetTile(new Vector3Int(x, y, 0));
                }
                if (c == 'o' || c == '.' || c == 'P')
                {
                    continue;
                }
                GameObject cell = Make("Wall", level.transform, x, y);
                Collider2D box = cell.AddComponent<Collider2D>();
                if (c == '#')
                {
                    cell.layer = wallLayer;
                }
                else if (c == 'G' || c == 'X')
                {
                    cell.name = cell.tag = c == 'G' ? "Goal" : "Obstacle";
                }
                else if (c == 'T')
                {
                    cell.name = cell.tag = "trigger";
                    box.isTrigger = true;
                    cell.AddComponent<DoorWallScript>().sendClose = 1;
                }
                else
                {
                    // Door 1 or 2, a wall on a hinge that answers to the trigger of its number
                    cell.name = "Door" + c;
                    cell.tag = "Door";
                    cell.layer = wallLayer;
                    cell.AddComponent<HingeJoint2D>();
                    DoorWallScript door = cell.AddComponent<DoorWallScript>();
                    door.dir = c == '1' ? "top" : "bottom";
                    door.recieveClose = c - '0';
                    door.reciever = true;
                }
            }
        }
        level.SetActive(false);
        return level;
    }
}

// Stands for the end panel's animation events: its opening clip starts the star chain, the clip that its "Buttons"
// trigger plays has a star count the stars, and its closing clip brings the player back after Next
public class AnimationEvents : MonoBehaviour
{
    public GameObject panel;
    public StarScript first;
    public StarScript last;
    public PlayerMovement player;
    bool shown;
    bool closing;

    // Next shows the next level at once; the player is enabled and restarted a frame later,
    // once that level's doors have run Start (restart() resets them)
    public void Next()
    {
        GetComponent<system>().nextLevel();
        closing = true;
    }

    void Update()
    {
        if (closing)
        {
            closing = false;
            player.enabled = true;
            player.restart();
        }
        if (panel.activeSelf && !shown)
        {
            first.StartCoroutine(first.FillStar());
        }
        shown = panel.activeSelf;
        Animator anim = panel.GetComponent<Animator>();
        if (anim.GetBool("Buttons"))
        {
            anim.SetBool("Buttons", false);
            last.checkStars();
        }
    }
}
