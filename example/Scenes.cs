// The host's part, which the Unity engine does for the game: the three scenes of the build
// settings, made in code as their scene files would hold them, and a text view that stands in
// for the renderer.
using System.Linq;
using System.Text;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Clearing the list before adding keeps it at these three makers however often Open runs, so build
/// index 0, 1 and 2 always reach Menu, Game and End.
/// </summary>
public static class Scenes
{
    /// <summary>Starts afresh with the scene at this build index: 0 the menu, 1 the game, 2 the end.</summary>
    public static void Open(int buildIndex)
    {
        Engine.Scenes.Clear();
        Engine.Scenes.AddRange(new System.Action[] { Menu, Game, End });
        // Load drops every object, coroutine and pending destroy and resets Quit, so even a
        // Survivor kept from an earlier level is gone and each Open starts clean.
        Engine.Load(buildIndex);
    }

    /// <summary>Runs this many seconds of frames, or fewer if the game quits.</summary>
    public static void Wait(float seconds)
    {
        // The frame count is seconds over the 0.02 s frame, rounded: 46.1 s gives 2305 frames and
        // 0.2 s gives 10. Rounding absorbs the float error in the division. Quit is checked before
        // every frame, so Application.Quit stops the run early.
        for (int frame = 0; frame < System.Math.Round(seconds / Time.deltaTime) && !Engine.Quit; frame++)
        {
            Engine.Frame();
        }
    }

    public static string View()
    {
        // Time since load is frames times 0.02, and frames is reset at each scene switch, so 250
        // frames into a scene read 5.00 s.
        var view = new StringBuilder($"scene {SceneManager.GetActiveScene().buildIndex}, {Time.timeSinceLevelLoad:0.00} s\n");
        // Only active objects are found, so whichever of the menu and credits labels is switched
        // off is left out of the view.
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            view.AppendLine($"  {text.name}: {text.text}");
        }
        foreach (Animator animator in Object.FindObjectsOfType<Animator>())
        {
            view.AppendLine($"  {animator.name}: {animator.lastTrigger}");
        }
        // Data, the player, shots and walls are gathered once and sorted by x, so each lane's line
        // reads from left to right.
        Component[] items = Object.FindObjectsOfType<Component>()
            .Where(c => c is DataScript || c is Player || c is Assets.Scripts.Bullet || c is Assets.Scripts.FireWall)
            .OrderBy(c => c.transform.position.x).ToArray();
        foreach (Lane lane in Object.FindObjectsOfType<Lane>())
        {
            view.Append($"  {lane.name}:");
            // An item is put on a lane when its z is within half a unit of the lane's z.
            foreach (Component item in items.Where(c => System.Math.Abs(c.transform.position.z - lane.transform.position.z) < 0.5f))
            {
                // Data prefabs are tagged with their type, so a copy shows as "Worm 12.3". The
                // untagged player, shot and wall show their name instead, with the "(Clone)" that
                // Instantiate adds removed.
                view.Append($"  {(item.tag == "Untagged" ? item.name.Replace("(Clone)", "") : item.tag)} {item.transform.position.x:0.0}");
            }
            view.AppendLine();
        }
        return view.ToString();
    }

    private static void Menu()
    {
        // The two labels point at each other, so each one's script can switch the other on.
        Text menu = Label("Menu", "X: start   Y: credits   B: quit");
        Text credits = Label("Credits", "Credits   X or Y: back");
        menu.gameObject.AddComponent<Assets.Scripts.MainMenu>().credits = credits.gameObject;
        credits.gameObject.AddComponent<Credits>().menu = menu.gameObject;
        // Credits starts switched off, so it gets no Start or Update until the menu shows it.
        credits.gameObject.SetActive(false);
    }

    private static void Game()
    {
        // Engine.Prefab takes the lane out of the scene, so it exists only as the template handed
        // to BoardManager. Its scale is also its collision box: 50 long, 0.1 high and 2 deep.
        Lane lane = Engine.Prefab(new GameObject("Lane")).AddComponent<Lane>();
        lane.transform.localScale = new Vector3(50f, 0.1f, 2f);
        GameObject player = Prefab<Player>("Player", "Untagged", true);
        player.GetComponent<Player>().BulletPrefab = Prefab<Assets.Scripts.Bullet>("Shot", "Untagged", true);
        player.GetComponent<Player>().FireWallPrefab = Prefab<Assets.Scripts.FireWall>("Wall", "Untagged", true);

        BoardManager board = new GameObject("Board").AddComponent<BoardManager>();
        // These fields are private, so they are set through reflection, as the scene file would
        // set them.
        Engine.Set(board, "_lanePrefab", lane);
        Engine.Set(board, "_playerPrefab", player);

        // good types first, then bad, then power-ups, as SpawnData picks them
        string[] tags = { "CatPhoto", "Like", "Email", "ShoppingCart", "Worm", "Trojan", "Malware", "Spam", "FireWall", "DataShield", "Bullet" };
        LaneManagerScript lanes = new GameObject("Lanes").AddComponent<LaneManagerScript>();
        lanes.LaneCount = 4;
        lanes.ZSpacing = 1f;
        lanes.SpawnRateMax = 4f;
        lanes.GoodOdds = 0.6f;
        lanes.PowerUpOdds = 0.7f;
        lanes.GoodTypes = 4;
        lanes.BadTypes = 4;
        lanes.PowerUpTypes = 3;
        lanes.LaneWorldPos = new Vector2(-20f, 0f);
        lanes.XFlipDistance = 50f;
        // The despawner's collider is not a trigger, so the data it meets gets OnCollisionEnter
        // rather than OnTriggerEnter.
        lanes.DespawnerPrefab = Prefab<DespawnerScript>("Despawner", "Untagged", false);
        // The test i >= 8 marks the last three tags, FireWall, DataShield and Bullet, as
        // power-ups, after 4 good and 4 bad types, matching the type counts set above.
        lanes.DataPrefabs = tags.Select((tag, i) => Data(tag, i >= 8)).ToArray();

        UiManager ui = new GameObject("Ui").AddComponent<UiManager>();
        ui.ScoreText = Label("Score", "0");
        ui.DataCorruptedText = Label("Data corrupted", "0");
        ui.VirusDestroyedText = Label("Viruses destroyed", "0");
        ui.VirusPassedText = Label("Viruses passed", "0");
        // Survivor's Awake marks its object as kept, so it outlives the switch to the end scene.
        new GameObject("Survivor").AddComponent<Survivor>();
        new GameObject("Camera").AddComponent<Camera>().transform.position = new Vector3(5f, 10f, -10f);
    }

    private static void End()
    {
        EndManager end = new GameObject("End").AddComponent<EndManager>();
        end.finalScore = Label("Final score", "0");
        end.DataCorrupted = Label("Data corrupted", "0");
        end.VirusDefeated = Label("Viruses defeated", "0");
        end.VirusPassed = Label("Viruses passed", "0");
        // The Animator stores the last trigger set on it, and the view prints that trigger.
        end.button = new GameObject("Quit button").AddComponent<Animator>();
    }

    private static Text Label(string name, string text)
    {
        Text label = new GameObject(name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The new() constraint is what AddComponent needs. The tag is set in the initializer, before
    /// Engine.Prefab takes the object out of the scene.
    /// </summary>
    private static GameObject Prefab<T>(string name, string tag, bool trigger) where T : Component, new()
    {
        GameObject prefab = Engine.Prefab(new GameObject(name) { tag = tag });
        prefab.AddComponent<T>();
        prefab.AddComponent<Collider>().isTrigger = trigger;
        return prefab;
    }

    private static GameObject Data(string tag, bool powerUp)
    {
        // Each data prefab is both named and tagged after its type, and the tests look prefabs up
        // by tag.
        GameObject data = Prefab<DataScript>(tag, tag, false);
        data.GetComponent<DataScript>().MoveSpeed = 3f;
        if (powerUp)
        {
            // PowerUp turns its own object, so it sits on a child that DataScript doesn't move.
            Engine.Prefab(new GameObject("PowerUp")).AddComponent<PowerUp>().transform.SetParent(data.transform);
        }
        return data;
    }
}
