// The start, doing the editor's part of the host: it builds the scenes from the project's scripts and
// plays the commands on standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Begin();
        // Reads until standard input ends, and prints one status line after each command,
        // including commands that failed.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Run(line);
            Console.WriteLine(Status());
        }
    }

    public static void Begin()
    {
        // Makes float.Parse of values such as "Horizontal1=0.5" and the numbers in Status use '.'
        // on any machine locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Both menu scenes hold only one UIEvents object. Their buttons are played by naming a
        // UIEvents method as a command.
        Application.levels["titleScreen"] = Application.levels["instructions"] = () => new GameObject().AddComponent<UIEvents>();
        Application.levels["mainGame"] = MainGame;
        Application.LoadLevel("titleScreen");
    }

    // A UIEvents method, clicked as its button would be, or N frames with axes held and buttons pressed.
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A line whose first word is not a number is a click. For example, "PlayGame" invokes that
        // method on the first active UIEvents. Several words, or a name that is not a public
        // instance method declared on UIEvents itself, print an error and do nothing.
        if (words.Length == 0 || !int.TryParse(words[0], out int frames))
        {
            MethodInfo click = words.Length == 1 ? typeof(UIEvents).GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) : null;
            if (click == null)
            {
                Console.WriteLine("error: unknown command '" + line + "'");
            }
            // Every scene built by Begin and MainGame has a UIEvents object, so index 0 is
            // present.
            click?.Invoke(MonoBehaviour.FindObjectsOfType<UIEvents>()[0], null);
            return;
        }
        // Axes are cleared, so any axis not named on this line reads 0. For example, "10" alone
        // plays ten frames with every axis released.
        Input.axes.Clear();
        foreach (string[] word in words.Skip(1).Select(w => w.Split('=')))
        {
            if (word.Length == 2)
            {
                Input.axes[word[0]] = float.Parse(word[1]);
            }
            else
            {
                // A button is pressed only in the first frame, because Engine.Frame empties
                // buttonsDown after each frame. With a count of 0 no frame runs, and the press
                // carries over to the next line.
                Input.buttonsDown.Add(word[0]);
            }
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }

    public static string Status()
    {
        // Time is printed with two decimals, followed by one "| P..." part for each active player.
        string status = $"{Application.loadedLevelName} t={Engine.time:0.00}";
        foreach (player_state p in MonoBehaviour.FindObjectsOfType<player_state>())
        {
            status += $" | P{p.GetPlayerNumber()} size {p.GetSize()} at ({p.transform.position.x:0.00}, {p.transform.position.y:0.00}) facing {(p.GetFacingRight() ? "right" : "left")}{(p.IsDead() ? " dead" : "")}";
        }
        foreach (floor_split f in MonoBehaviour.FindObjectsOfType<floor_split>())
        {
            status += $" | floor {f.LeftFloor.transform.position.x:0.000} {f.RightFloor.transform.position.x:0.000} | blocks {MonoBehaviour.FindObjectsOfType<block_disappear>().Length}";
        }
        // The win screen is built inactive, so its text appears here only once something activates
        // it.
        return status + string.Concat(MonoBehaviour.FindObjectsOfType<Text>().Select(t => " | " + t.text));
    }

    static void MainGame()
    {
        // The two 6-wide halves span -6 to 0 and 0 to 6, so they meet at x=0. Their tops are at
        // y=-0.5+0.5=0, where the players stand.
        floor_split split = new GameObject().AddComponent<floor_split>();
        split.LeftFloor = Solid(-3, -0.5f, 6, 1);
        split.RightFloor = Solid(3, -0.5f, 6, 1);
        foreach (float x in new[] { -4f, 0f, 4f })
        {
            // Three blocks, 1.5 by 0.4, float at y=2 above x=-4, 0 and 4.
            Solid(x, 2, 1.5f, 0.4f).AddComponent<block_disappear>();
        }
        GameObject winScreen = new GameObject();
        Text winText = winScreen.AddComponent<Text>();
        winScreen.SetActive(false);
        new GameObject().AddComponent<UIEvents>(); // the win screen's buttons
        GameObject fireball = new GameObject();
        // Removed from the scene, the fireball is never updated, drawn into collisions or found.
        // It only serves as the template that Instantiate clones, and each clone joins the scene.
        Engine.objects.Remove(fireball);
        // With no gravity, a thrown fireball keeps a straight line.
        fireball.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(fireball, 0.2f, 0.2f, 0, false);
        fireball.AddComponent<fireball_behavior>();
        Player(1, -2, 1, winScreen, winText, fireball);
        Player(2, 2, -1, winScreen, winText, fireball);
    }

    static GameObject Solid(float x, float y, float width, float height)
    {
        GameObject solid = Make(null, x, y);
        solid.layer = LayerMask.NameToLayer("Ground");
        Box(solid, width, height, 0, false);
        return solid;
    }

    // A player stands at its feet; facing -1 mirrors it to the left.
    static void Player(int number, float x, float facing, GameObject winScreen, Text winText, GameObject fireball)
    {
        GameObject player = Make(null, x, 0);
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        // The mirror also applies to children: player 2 at x=2 with facing -1 has its arm at world
        // x 2-0.4=1.6.
        player.transform.localScale = new Vector2(facing, 1);
        for (int box = 1; box <= 3; box++)
        {
            // Box k is 0.4k tall and centred 0.2k up, so all three boxes have their bottom edge at
            // the feet and their tops at 0.4, 0.8 and 1.2.
            Box(player, 0.5f, 0.4f * box, 0.2f * box, false);
        }
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        // Children keep the order they are added in: arm 0, ground checks 1 and 2, foot 3,
        // projectile origin 4. Reordering changes what GetChild returns.
        GameObject arm = Make(player, 0.4f, 0.9f);
        arm.tag = "Arm";
        Box(arm, 0.5f, 0.2f, 0, true);
        // The ground checks carry no collider. They are only points 0.05 below the feet.
        Make(player, -0.25f, -0.05f); // the ground checks, left and right
        Make(player, 0.25f, -0.05f);
        GameObject foot = Make(player, 0, -0.1f);
        foot.tag = "Foot";
        Box(foot, 0.2f, 0.2f, 0, true);
        player_state state = player.AddComponent<player_state>();
        state.playerNumber = number;
        state.arm = arm;
        state.gameOverScreen = winScreen;
        state.gameOverText = winText;
        player.AddComponent<player_move>();
        player.AddComponent<player_punch>().arm = arm;
        player_throw thrower = player.AddComponent<player_throw>();
        thrower.projectile = fireball;
        thrower.projectileOrigin = Make(player, 0.5f, 0.6f).transform;
        player.AddComponent<player_collision>();
    }

    static GameObject Make(GameObject parent, float x, float y)
    {
        GameObject made = new GameObject();
        if (parent != null)
        {
            made.transform.SetParent(parent.transform);
        }
        // Position is set after parenting, so x and y are relative to the parent and mirrored with
        // its scale.
        made.transform.localPosition = new Vector2(x, y);
        return made;
    }

    static void Box(GameObject owner, float width, float height, float y, bool trigger)
    {
        BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0, y);
        box.isTrigger = trigger;
    }
}
