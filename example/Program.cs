// Plays the scene from typed input, one instruction a line (see Scene.Do), and prints the screen after each.
using UnityEngine;
using UnityEngine.UI;

// Reads lines until end of input. Scene.Do reports whether it understood each one, and the state
// is printed only when it did. Screen packs into three text lines the HUD texts, the open panels,
// the positions of the player and of every object tagged Plant, and the visible minigame leaves
// with their texture names.
var scene = Scene.Build();
for (string line; (line = Console.ReadLine()) != null;)
    Console.WriteLine(scene.Do(line) ? Screen(scene) : "can't read: " + line);

static string Screen(Scene s)
{
    var open = new[] { s.player.panelG1, s.player.panelShop, s.player.gameOver }.Where(p => p.activeSelf).Select(p => p.name);
    var plants = Engine.Objects.Where(o => o.tag == "Plant").Select(o => (Vector2)o.transform.position);
    var leaves = s.leaves.Where(l => l.gameObject.activeSelf).Select(l => l.gameObject.name + " " + l.GetComponent<RawImage>().texture.name);
    return $"{s.gv.time.text} | coins {s.gv.curr.text} | lives {s.gv.livestext.text} | {s.es.wavetext.text} | "
        + $"{s.es.waveenemies.text.Replace("\t", " ").Replace("\n", ", ")} | boots {s.player.prize.text}, speed {s.player.speed:F1}\n"
        + $"  open: {string.Join(", ", open)} | player {(Vector2)s.player.transform.position} | plants {string.Join(" ", plants)}\n"
        + $"  minigame: scissor x {s.scissor.transform.position.x:F0}, leaves {string.Join(", ", leaves)}";
}
