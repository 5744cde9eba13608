// The host's part, which Unity plays in the game: builds the fight scene in code, runs one frame of
// 0.02 s for each line of standard input (the names held in it) and prints what a player would see.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Fight
{
    /// <summary>
    /// Each line of standard input is one frame, until ReadLine returns null at end of input;
    /// frames count from 1, and each frame prints P1's line, then P2's.
    /// </summary>
    static void Main()
    {
        Load();
        for (int frame = 1; Console.ReadLine() is string line; frame++)
        {
            Play(line);
            Console.WriteLine($"frame {frame} {Show("P1")}\nframe {frame} {Show("P2")}");
        }
    }

    public static void Load()
    {
        // The scene is registered as a builder, so each LoadScene of "Fight" runs Build again.
        SceneManager.scenes["Fight"] = Build;
        SceneManager.LoadScene("Fight");
    }

    // One frame: `restart` clicks the restart button before it, `select:NAME` draws that object's gizmos after.
    public static void Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Restart is clicked ahead of PlayerLoop.Frame, so that frame's scripts already see
        // whatever it leaves behind.
        if (words.Contains("restart"))
        {
            GameObject.Find("Restart").GetComponent<HomeRestart>().Restart();
        }
        PlayerLoop.Frame(words);
        foreach (var word in words.Where(w => w.StartsWith("select:")))
        {
            // Substring(7) drops the "select:" prefix, and a name that matches no object is
            // skipped by the null-conditional.
            GameObject.Find(word.Substring(7))?.SendMessage("OnDrawGizmosSelected");
        }
    }

    static string Show(string name)
    {
        var fighter = GameObject.Find(name);
        var p = fighter.transform.position;
        var damage = fighter.GetComponent<Damage>();
        var anim = fighter.GetComponent<Animator>();
        // The Animator bools that are true, then the triggers set this frame, e.g.
        // anim=Walk,Attack 1.
        var shown = anim.bools.Where(b => b.Value).Select(b => b.Key).Concat(anim.triggers);
        return $"{name} x={p.x:0.00} y={p.y:0.00} facing={(fighter.GetComponent<Player>().getfacingright() ? "right" : "left")} " +
            $"health={damage.getHealth()} bar={damage.healthbar.slider.value} anim={string.Join(",", shown)}";
    }

    static void Build()
    {
        // A centre at y -1 and a height of 2 put the ground's top at y 0.
        var ground = new GameObject("Ground") { tag = "Ground" };
        ground.transform.localPosition = new Vector3(0, -1);
        ground.AddComponent<Collider2D>().size = new Vector2(40, 2);
        // Centres at y 1 with a height of 2 stand the fighters on the ground, and 0.6-wide boxes
        // at x -0.32 and 0.32 leave a 0.04 gap. P1 reads unprefixed axes and P2 reads
        // "P2"-prefixed ones.
        Fighter("P1", -0.32f, 8, 9, "", "P1");
        Fighter("P2", 0.32f, 9, 8, "P2", "P2");
        new GameObject("Restart").AddComponent<HomeRestart>();
    }

    static void Fighter(string name, float x, int layer, int enemyLayer, string axes, string buttons)
    {
        var fighter = new GameObject(name) { layer = layer };
        fighter.transform.localPosition = new Vector3(x, 1);
        fighter.AddComponent<Rigidbody2D>().gravityScale = 15;
        fighter.AddComponent<Collider2D>().size = new Vector2(0.6f, 2);
        fighter.AddComponent<SpriteRenderer>();
        fighter.AddComponent<Animator>();
        Serialize(fighter.AddComponent<Player>(), ("movex", axes + "Horizontal"), ("movey", axes + "Vertical"));
        var combat = fighter.AddComponent<PlayerCombat>();
        Serialize(combat, ("button1", buttons + "Attack1"), ("button2", buttons + "Attack2"), ("button3", buttons + "Attack3"), ("button4", buttons + "Block"));
        combat.attack1poin = Point(fighter, 0.5f, 0.3f);
        combat.attack2poin = Point(fighter, 0.5f, 0);
        combat.attack3poin = Point(fighter, 0.1f, -0.5f);
        // One bit for the other fighter's layer, e.g. 1 << 9 = 512 for P1, which OverlapCircleAll
        // matches against each collider's layer.
        combat.enemyLayers = 1 << enemyLayer;
        var bar = new GameObject(name + " health bar").AddComponent<HealthBar>();
        bar.slider = bar.gameObject.AddComponent<Slider>();
        fighter.AddComponent<Damage>().healthbar = bar;
    }

    /// <summary>
    /// Children at a local offset follow the fighter and flip with its mirrored scale: P2's (0.5,
    /// 0.3), taken from (0.32, 1), lies at (0.82, 1.30).
    /// </summary>
    static Transform Point(GameObject fighter, float x, float y)
    {
        var point = new GameObject(fighter.name + " attack point").transform;
        point.parent = fighter.transform;
        point.localPosition = new Vector3(x, y);
        return point;
    }

    // Sets private [SerializeField] fields, as Unity does when it loads a scene.
    static void Serialize(object script, params (string field, string value)[] fields)
    {
        foreach (var (field, value) in fields)
        {
            // Finds only non-public fields declared on the script's own type; a name that is not
            // found makes GetField return null, and SetValue then throws.
            script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
        }
    }
}
