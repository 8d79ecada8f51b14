// The host's part, which Unity's player and scene file do for these scripts. It builds the level scene
// in code with every script in play and its fields wired, and plays it from typed commands.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>
    /// The tag is set before the collider is chosen: Player and Princess get a CharacterController,
    /// which Move stops at solid boxes, and others get a plain box. Trigger boxes raise trigger
    /// messages in Engine.Physics instead of collisions.
    /// </summary>
    static GameObject Box(string name, Vector3 at, Vector3 size, bool trigger = false, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = at;
        var box = tag == "Player" || tag == "Princess" ? go.AddComponent<CharacterController>() : go.AddComponent<Collider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    // A prefab is kept out of the scene.
    static GameObject Prefab(GameObject go)
    {
        // List.Remove leaves the object out of Engine.scene without marking it gone. No frame runs
        // its scripts, and Physics and the finds skip it, while Instantiate can still copy it into
        // the scene.
        Engine.scene.Remove(go);
        return go;
    }

    /// <summary>
    /// SceneManager runs this on every load and reload, so each one builds new objects. Frame
    /// visits objects and their components in the order they are added here.
    /// </summary>
    static void Level()
    {
        var player = Box("player", V(-50, 1, 0), V(1, 2, 1), tag: "Player");
        var controller = player.AddComponent<playerController>();
        var playerAnim = player.AddComponent<playerAnimHandler>();
        playerAnim.dir = player.AddComponent<getDirection>();
        playerAnim.anim = player.AddComponent<Animator>();
        new GameObject("Main Camera").AddComponent<Camera>().gameObject.AddComponent<cameraBehavior>();
        Box("floor", V(-20, -0.5f, 0), V(70, 1, 6));
        Box("wall", V(-15, -3.3f, 0), V(1, 6, 6)).AddComponent<dynamicWall>().otherWall = Box("otherWall", V(-12, -0.2f, 0), V(1, 6, 6));
        Box("platform", V(-30, -0.25f, 6), V(3, 0.5f, 3)).AddComponent<platform>();
        // The fire wall starts inactive, so none of its scripts run and Physics leaves it out
        // until something sets it active.
        var fireWall = Box("fireWall", V(-23, 1, 6), V(4, 1.8f, 0.5f), true, "Enemy");
        fireWall.AddComponent<badThing>().movmentVector = V(0, 0, -4);
        fireWall.SetActive(false);
        var trapBox = Box("trap", V(-26, 0, 0), V(2, 0.4f, 2), true);
        // sharedMaterial reads element 0, so unclicked shows first.
        trapBox.AddComponent<Renderer>().materials = new[] { new Material { name = "unclicked" }, new Material { name = "clicked" } };
        trapBox.AddComponent<trap>().obstacle = fireWall;
        var fireballPrefab = Prefab(Box("fireball", V(0, 0, 0), V(0.5f, 0.5f, 0.5f), true, "Enemy"));
        fireballPrefab.AddComponent<fireball>();
        var bossBox = Box("boss", V(5, 1, 0), V(2, 2, 2), true);
        var boss = bossBox.AddComponent<bossController>();
        boss.fireballPreFab = fireballPrefab;
        var bossAnim = bossBox.AddComponent<zigiAnomatorHamdler>();
        bossAnim.boss = boss;
        bossAnim.anim = bossBox.AddComponent<Animator>();
        var bossTrigger = Box("bossTrigger", V(10, 1, 0), V(1, 4, 6), true).AddComponent<finalTriger>();
        var wife = Prefab(Box("wife", V(-4, 1, 2), V(1, 2, 1), tag: "Princess"));
        wife.AddComponent<princessController>().heartPreFab = Prefab(new GameObject("heart"));
        var wifeAnim = wife.AddComponent<princessanimatorHandler>();
        wifeAnim.dir = wife.AddComponent<getDirection>();
        wifeAnim.anim = wife.AddComponent<Animator>();
        // Centred on x -20 with half sizes 50, 20 and 20, the box spans x -70 to 30 and y and z
        // -20 to 20; a box that leaves it gives an OnTriggerExit.
        Box("bounds", V(-20, 0, 0), V(100, 40, 40), true).AddComponent<killFarObjects>();
        var audio = new GameObject("audio");
        var music = audio.AddComponent<audioManager>();
        // Source 0 has a 4 second clip and no loop, so it stops playing 4 seconds after Play;
        // sources 1 to 3 loop, and only source 3 starts here.
        music.sources = new AudioSource[4];
        for (int i = 0; i < music.sources.Length; i++)
        {
            music.sources[i] = audio.AddComponent<AudioSource>();
            music.sources[i].clip = new AudioClip { length = i == 0 ? 4 : 60 };
            music.sources[i].loop = i > 0;
        }
        music.sources[3].Play();
        var canvas = new GameObject("Canvas").AddComponent<Canvas>();
        canvas.gameObject.AddComponent<textboxController>().anim = canvas.gameObject.AddComponent<Animator>();
        // Only gameButton starts active; all twelve are found by name as direct children of the
        // canvas.
        foreach (var name in Enumerable.Range(1, 10).Select(i => "dialog" + i).Append("theEnd").Append("gameButton"))
        {
            var child = new GameObject(name);
            child.transform.parent = canvas.transform;
            child.SetActive(name == "gameButton");
        }
        var manager = new GameObject("gameManager").AddComponent<gameManager>();
        manager.audioMan = music;
        manager.wife = wife;
        manager.player = controller;
        manager.boss = boss;
        manager.bossTrigger = bossTrigger;
        manager.canvas = canvas;
    }

    public static void Load()
    {
        // The level is added only once, so reloads add no second entry; isPlaying is reset because
        // Quit clears it.
        if (SceneManager.scenes.Count == 0)
        {
            SceneManager.scenes.Add(("level", Level));
        }
        Application.isPlaying = true;
        Input.held.Clear();
        // The Frame below takes this request at its start, builds the scene and then runs each
        // script's Start and first Update.
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    // gameButton's onClick, while the button shows.
    public static void Click()
    {
        var manager = UnityEngine.Object.FindObjectsOfType<gameManager>()[0];
        // A click acts only while the button shows, and nextPhase runs at once, between frames;
        // with no active gameManager the indexing above throws.
        if (manager.canvas.transform.Find("gameButton").gameObject.activeSelf)
        {
            manager.nextPhase();
        }
    }

    // Holds the keys, joined by + or - for none, for that many seconds of frames.
    public static void Hold(string keys, float seconds)
    {
        Input.held.Clear();
        Input.held.UnionWith(keys.Split('+').Where(k => k != "-"));
        // The frame count is seconds over the fixed 0.02 deltaTime, rounded: 1 gives 50 and 0.26
        // gives 13. The loop ends early once Application.Quit clears isPlaying.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && Application.isPlaying; i++)
        {
            Engine.Frame();
        }
        Input.held.Clear();
    }

    /// <summary>
    /// For each active object in scene order, the line gives its position, the trigger names its
    /// Animator reports for the last frame, its material, camera size, the indices of playing
    /// sources, and the manager's level and phase.
    /// </summary>
    static void Show()
    {
        Console.WriteLine($"time {Time.time:F2}");
        foreach (var go in Engine.scene.Where(g => g.activeSelf))
        {
            var line = go.name + " " + go.transform.position;
            line += go.GetComponent<Animator>() is Animator anim ? " anim " + string.Join(",", new[] { "up", "down", "left", "right", "stand", "shoot", "next" }.Where(anim.GetBool)) : "";
            line += go.GetComponent<Renderer>() is Renderer r ? " material " + r.sharedMaterial.name : "";
            line += go.GetComponent<Camera>() is Camera cam ? $" size {cam.orthographicSize:F2}" : "";
            line += go.GetComponent<audioManager>() is audioManager music ? " playing " + string.Join(",", Enumerable.Range(0, music.sources.Length).Where(i => music.sources[i].isPlaying)) : "";
            line += go.GetComponent<gameManager>() is gameManager manager ? $" level {manager.level} phase {manager.phase}" : "";
            Console.WriteLine(line);
        }
    }

    public static void Main()
    {
        // Commands are click, or keys and seconds such as right+space 0.5; any other line is
        // skipped without a new printout.
        Console.WriteLine("scenes: 0 level");
        Load();
        Show();
        for (string line; Application.isPlaying && (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (line.Trim() == "click")
            {
                Click();
            }
            else if (words.Length == 2 && float.TryParse(words[1], out float seconds))
            {
                Hold(words[0], seconds);
            }
            else
            {
                Console.WriteLine("unknown command, skipped: " + line);
                continue;
            }
            Show();
        }
    }
}
