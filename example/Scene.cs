// The scene Unity would load, written as code: the objects, their scripts and their Inspector fields,
// and the typed input that plays it.
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class Scene
{
    public const float Step = 0.02f;
    public GeneralVariables gv;
    public EnemiesScript es;
    public AudioMixer mixer;
    public Player1Movement player;
    public MoveMG1 scissor;
    public LeafChange[] leaves;
    public SecondSci shopScissor;

    public static Scene Build()
    {
        // Destroys what an earlier Build made and reseeds Random with 1, so Random gives the same
        // numbers after every Build.
        Engine.Reset();
        var s = new Scene();
        var gm = new GameObject("GM") { tag = "GM" };
        s.gv = gm.AddComponent<GeneralVariables>();
        s.gv.time = Text("00:00");
        s.gv.curr = Text("0");
        s.gv.livestext = Text("3");
        s.es = gm.AddComponent<EnemiesScript>();
        s.es.wavetext = Text("WAVE 1");
        s.es.waveenemies = Text("");
        s.es.ai = new List<GameObject>();
        s.es.spawn = new[] { At("Spawn1", 3, 0), At("Spawn2", -3, 0), At("Spawn3", 0, 3) };
        // The mixer's SetFloat refuses a name it doesn't hold, so ChangerPitch has to be seeded
        // here; it starts at 1.
        gm.AddComponent<Audio>().AM = s.mixer = new AudioMixer { exposed = { ["ChangerPitch"] = 1 } };

        // Registering takes the prefab out of the scene, so the prefab itself neither runs nor
        // counts as a plant.
        var plant = Resources.Add("ai/Plant", new GameObject("Plant") { tag = "Plant" });
        plant.AddComponent<Collider2D>();
        plant.AddComponent<LifePlant>().ani = plant.AddComponent<Animator>();

        At("Shop", 0, -3, "Shop").AddComponent<Collider2D>().size = new Vector2(2, 1);
        var p = At("Player", 0, 0);
        p.AddComponent<Collider2D>();
        s.player = p.AddComponent<Player1Movement>();
        s.player.rb = p.AddComponent<Rigidbody2D>();
        s.player.anim = p.AddComponent<Animator>();
        s.player.gv = s.gv;
        s.player.prize = Text("2");
        // Panels start inactive, so everything placed under them stays asleep and out of contacts
        // until a panel is opened.
        s.player.panelShop = Panel("Shop panel");
        s.player.gameOver = Panel("Game over");
        s.player.panelG1 = Panel("Minigame");

        // Far from the garden; at 50 a second the scissor passes the leaves over a second apart.
        var (leafArt, cutArt) = (Art("leaf"), Art("cut leaf"));
        s.leaves = new[] { -120f, 0, 120 }.Select((x, i) =>
        {
            var leaf = Ui(s.player.panelG1, "Leaf" + (i + 1), x, leafArt);
            leaf.tag = i == 0 ? "Leaf" : "Leaf" + (i + 1);
            var c = leaf.AddComponent<Collider2D>();
            c.size = new Vector2(30, 30);
            // A trigger, so overlaps with it send trigger messages rather than OnCollisionStay2D.
            c.isTrigger = true;
            var l = leaf.AddComponent<LeafChange>();
            // spriteL is the cut art and spriteL2 the whole leaf; the tests expect the first after
            // a cut and the second after the reset.
            l.spriteL = cutArt;
            l.spriteL2 = leafArt;
            return l;
        }).ToArray();
        var open = Art("open scissor");
        var sci = Ui(s.player.panelG1, "Scissor", -200, open);
        // Against the 30 wide leaves, this 10 wide box overlaps one while their centres are under
        // 20 apart.
        sci.AddComponent<Collider2D>().size = new Vector2(10, 10);
        s.scissor = sci.AddComponent<MoveMG1>();
        s.scissor.HorizontalSpeed = 50;
        s.scissor.spriteA = Art("closed scissor");
        s.scissor.spriteB = open;
        (s.scissor.leaf1, s.scissor.leaf2, s.scissor.leaf3) = (Image(s.leaves[0]), Image(s.leaves[1]), Image(s.leaves[2]));
        (s.scissor.gv, s.scissor.es, s.scissor.panel) = (s.gv, s.es, s.player.panelG1);

        s.shopScissor = Ui(s.player.panelShop, "Shop scissor", -200, open).AddComponent<SecondSci>();
        s.shopScissor.HorizontalSpeed = 100;
        (s.shopScissor.spriteA, s.shopScissor.spriteB) = (s.scissor.spriteA, open);
        return s;
    }

    static TextMeshProUGUI Text(string text)
    {
        var t = new GameObject("Text").AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    static GameObject At(string name, float x, float y, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    static GameObject Panel(string name)
    {
        var o = new GameObject(name);
        o.SetActive(false);
        return o;
    }

    static GameObject Ui(GameObject panel, string name, float x, Texture texture)
    {
        var o = new GameObject(name);
        o.AddComponent<RectTransform>().parent = panel.transform;
        o.transform.position = new Vector3(x, 1000, 0);
        o.AddComponent<RawImage>().texture = texture;
        return o;
    }

    static Texture Art(string name) => new Texture { name = name };

    static RawImage Image(Component c) => c.GetComponent<RawImage>();

    // One line of input: the keys held and for how long ("D,W 1.5", "- 30" for none), or a click
    // on one of the shop's buttons ("click SpeedUP", "click BackBtn") in a frame with no key held.
    // False for a line it can't read.
    public bool Do(string line)
    {
        // Enum.TryParse also accepts numbers, so IsDefined is what rejects one outside KeyCode,
        // such as "99"; "-" means no key.
        var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var seconds = Step;
        var keys = new string[0];
        if (line == "click SpeedUP") player.SpeedUP();
        else if (line == "click BackBtn") player.BackBtn();
        else if (parts.Length != 2 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)
            || parts[0] != "-" && !(keys = parts[0].Split(',')).All(k => Enum.TryParse(k, true, out KeyCode key) && Enum.IsDefined(key)))
            return false;
        // The held set is replaced, not added to, so keys from the line before are let go.
        Input.held.Clear();
        Input.held.UnionWith(keys.Select(k => Enum.Parse<KeyCode>(k, true)));
        // Rounds to whole frames: "D 1.5" is 75 frames; a duration under half a frame, or a
        // negative one, runs none.
        for (int i = (int)Math.Round(seconds / Step); i > 0; i--) Engine.Step(Step);
        return true;
    }
}
