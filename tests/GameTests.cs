/*
 * Runs the game's scenes on the engine in Engine and checks them by driving frames with button
 * presses and timed waits. The tests cover the menu, the lanes and spawning, scoring at a lane's
 * end, moving between lanes, power-ups, flips, and the level's end into the end scene. Each test
 * starts with Scenes.Open, which drops every object, so tests share only the static engine and run
 * one at a time. The helpers are QuietGame, a game with spawning switched off; Place, a copy of a
 * data prefab at a point; Alive, which checks an object is still in the scene; and Until, which
 * runs frames until a condition holds.
 */
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in keeps one running scene, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    [Fact]
    public void MenuStartsTheGameShowsCreditsAndQuits()
    {
        Scenes.Open(0);
        Assets.Scripts.MainMenu menu = Object.FindObjectOfType<Assets.Scripts.MainMenu>();
        // Y shows the credits and then X or Y goes back, so both back buttons are tried and each
        // time the two objects swap.
        foreach (string back in new[] { "JoystickX", "JoystickY" })
        {
            Engine.Frame("JoystickY");
            Assert.True(menu.credits.activeSelf);
            Assert.False(menu.gameObject.activeSelf);
            Engine.Frame(back);
            Assert.True(menu.gameObject.activeSelf);
            Assert.False(menu.credits.activeSelf);
        }
        // LoadScene takes effect at the end of the frame, so the new index is already in place
        // when Frame returns.
        Engine.Frame("JoystickX");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        // The menu is opened again because the game scene has replaced it.
        Scenes.Open(0);
        Engine.Frame("JoystickB");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void GameStartsWithFourLanesAndDataComingInFromTheRight()
    {
        Scenes.Open(1);
        Engine.Frame();
        float[] lanes = Object.FindObjectsOfType<Lane>().Select(l => l.transform.position.z).ToArray();
        // The lanes are made in the first frame's Start, 2 units apart in z. They are listed in
        // the order they were created.
        Assert.Equal(new[] { 0f, 2f, 4f, 6f }, lanes);
        Assert.Contains(Object.FindObjectOfType<Player>().transform.position.z, lanes);

        Until(() => Object.FindObjectOfType<DataScript>() != null);
        Transform data = Object.FindObjectOfType<DataScript>().transform;
        // A new data item starts at x 30, and one frame later it has moved toward smaller x.
        Assert.Equal(30f, data.position.x);
        Engine.Frame();
        Assert.True(data.position.x < 30f);
    }

    [Fact]
    public void LevelSpeedsUpThenEndsAtEightyThreeSecondsWithTheScore()
    {
        Scenes.Open(1);
        // 46.1 s is 2305 frames. By then every data item moves at 6, twice the 3 set on the
        // prefabs.
        Scenes.Wait(46.1f);
        Assert.NotEmpty(Object.FindObjectsOfType<DataScript>());
        Assert.All(Object.FindObjectsOfType<DataScript>(), d => Assert.Equal(6f, d.MoveSpeed));
        Survivor survivor = Object.FindObjectOfType<Survivor>();
        // After 46.1 plus 36.8, that is 82.9 s, the game scene is still running. Another 0.2 s
        // (83.1 s) brings up the end scene with the same Survivor.
        Scenes.Wait(36.8f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Scenes.Wait(0.2f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Same(survivor, Object.FindObjectOfType<Survivor>());

        EndManager end = Object.FindObjectOfType<EndManager>();
        // The final score is checked once the button has been given "Open", and the three counts
        // are checked a second later.
        Until(() => end.button.lastTrigger == "Open");
        Assert.Equal(survivor.finalScore.ToString(), end.finalScore.text);
        Scenes.Wait(1f);
        Assert.Equal(survivor.DataCorrupted.ToString(), end.DataCorrupted.text);
        Assert.Equal(survivor.VirusDestroyed.ToString(), end.VirusDefeated.text);
        Assert.Equal(survivor.VirusPassed.ToString(), end.VirusPassed.text);
        Engine.Frame("JoystickX");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void PowerUpsFaceTheCamera()
    {
        LaneManagerScript lanes = QuietGame();
        float cameraX = Camera.main.transform.position.x;
        // One shield is placed 10 units right of the camera and one 10 units left, on different
        // lanes. Each one's forward should point back toward the camera's x.
        Transform right = Place(lanes, "DataShield", cameraX + 10f, 0f).GetComponentInChildren<PowerUp>().transform;
        Transform left = Place(lanes, "DataShield", cameraX - 10f, 2f).GetComponentInChildren<PowerUp>().transform;
        Engine.Frame();
        Assert.True((right.rotation * Vector3.forward).x < -0.99f);
        Assert.True((left.rotation * Vector3.forward).x > 0.99f);
    }

    [Fact]
    public void LaneEndsScoreWhatReachesThem()
    {
        LaneManagerScript lanes = QuietGame();
        Survivor survivor = Object.FindObjectOfType<Survivor>();
        UiManager ui = Object.FindObjectOfType<UiManager>();
        // LaneWorldPos.x is -20, so items are placed at -21.5, where each one placed is expected
        // to be scored in the next frame.
        float end = lanes.LaneWorldPos.x - 1.5f;

        // The trace runs: a Worm adds one virus passed and one data corrupted with no score, Email
        // adds 100, and Spam under the renamed prefab adds 100. The Bullet power-up changes
        // nothing, and each item uses its own lane.
        Place(lanes, "Worm", end, 0f);
        Engine.Frame();
        Assert.Equal((0, 1, 1), (survivor.finalScore, survivor.VirusPassed, survivor.DataCorrupted));
        Place(lanes, "Email", end, 2f);
        Engine.Frame();
        Assert.Equal((100, 1, 1), (survivor.finalScore, survivor.VirusPassed, survivor.DataCorrupted));
        // checked by name first, so even a virus made from a prefab named so counts as data that survived
        lanes.DataPrefabs.First(p => p.tag == "Spam").name = "ShieldedData";
        Place(lanes, "Spam", end, 4f);
        Engine.Frame();
        Assert.Equal((200, 1, 1), (survivor.finalScore, survivor.VirusPassed, survivor.DataCorrupted));
        Place(lanes, "Bullet", end, 6f);
        Engine.Frame();
        Assert.Equal((200, 1, 1), (survivor.finalScore, survivor.VirusPassed, survivor.DataCorrupted));

        Assert.Empty(Object.FindObjectsOfType<DataScript>());
        // The texts are, in order, score, data corrupted, viruses destroyed and viruses passed.
        Assert.Equal(new[] { "200", "1", "0", "1" }, new[] { ui.ScoreText, ui.DataCorruptedText, ui.VirusDestroyedText, ui.VirusPassedText }.Select(t => t.text));
    }

    [Fact]
    public void JoystickMovesThePlayerOneLaneAndNotOffTheBoard()
    {
        QuietGame();
        Transform player = Object.FindObjectOfType<Player>().transform;
        // Three Down presses bring the player to the lowest lane from any of the four lanes. After
        // that, Down at z 0 and Up at z 6 leave it where it is.
        for (int press = 0; press < 3; press++)
        {
            Engine.Frame("JoystickDown");
        }
        foreach ((string button, float z) in new[] { ("JoystickDown", 0f), ("JoystickUp", 2f), ("JoystickUp", 4f), ("JoystickUp", 6f), ("JoystickUp", 6f), ("JoystickDown", 4f) })
        {
            Engine.Frame(button);
            Assert.Equal(z, player.position.z);
        }
    }

    [Fact]
    public void PowerUpsReachingThePlayerDestroyVirusesOnItsLane()
    {
        LaneManagerScript lanes = QuietGame();
        Survivor survivor = Object.FindObjectOfType<Survivor>();
        float z = Object.FindObjectOfType<Player>().transform.position.z;

        // A shield placed over the player makes neither a shot nor a wall, because Player only
        // acts on the Bullet and FireWall tags.
        GameObject shield = Place(lanes, "DataShield", 1f, z);
        Scenes.Wait(1f);
        Assert.True(Alive(shield));
        Assert.Null(Object.FindObjectOfType<Assets.Scripts.Bullet>());
        Assert.Null(Object.FindObjectOfType<Assets.Scripts.FireWall>());

        // The Bullet power-up overlaps the player, which makes a shot and destroys the power-up.
        // Within 2 s the shot has destroyed the Worm at x 10 and is gone itself.
        GameObject item = Place(lanes, "Bullet", 1f, z);
        Engine.Frame();
        Assets.Scripts.Bullet bullet = Object.FindObjectOfType<Assets.Scripts.Bullet>();
        Assert.False(Alive(item));
        Assert.NotNull(bullet);
        Place(lanes, "Worm", 10f, z);
        Scenes.Wait(2f);
        Assert.Equal(1, survivor.VirusDestroyed);
        Assert.False(Alive(bullet.gameObject));

        // The wall destroys both viruses within 3 s, bringing the count to 3, and is still there.
        // It is gone after 27.1 s more.
        Place(lanes, "FireWall", 1f, z);
        Engine.Frame();
        GameObject wall = Object.FindObjectOfType<Assets.Scripts.FireWall>().gameObject;
        Place(lanes, "Worm", 6f, z);
        Place(lanes, "Trojan", 9f, z);
        Scenes.Wait(3f);
        Assert.Equal(3, survivor.VirusDestroyed);
        Assert.True(Alive(wall));
        Scenes.Wait(27.1f);
        Assert.False(Alive(wall));
    }

    [Fact]
    public void FlipsTurnALanesDataAndTheBoardsLanes()
    {
        Scenes.Open(1);
        Scenes.Wait(5f);
        LaneManagerScript lanes = Object.FindObjectOfType<LaneManagerScript>();
        DataScript[] data = Object.FindObjectsOfType<DataScript>();
        float flipped = data[0].transform.position.z;
        var before = data.ToDictionary(d => d, d => d.transform.position);
        // Lanes are 2 apart starting at z 0, so halving the z gives the lane index, from 0 to 3.
        lanes.FlipTrackDirection((int)flipped / 2);
        Engine.Frame();
        // Only data on the flipped lane now moves toward larger x, and the rest keep moving toward
        // smaller x.
        Assert.All(data, d => Assert.Equal(before[d].z == flipped, d.transform.position.x > before[d].x));

        DataScript fresh = null;
        // After the flip, new data on that lane appears exactly at LaneWorldPos.x, -20.
        Until(() => (fresh = Object.FindObjectsOfType<DataScript>().FirstOrDefault(d => d.transform.position.z == flipped && d.transform.position.x == lanes.LaneWorldPos.x)) != null);
        Transform spawned = fresh.transform;
        Scenes.Wait(1f);
        Assert.Equal(flipped, spawned.position.z, 3);
        // In 1 s, 50 frames at speed 3 with 0.02 s each move it 3 units, from -20 to about -17.
        Assert.InRange(spawned.position.x, -17.1f, -16.9f);

        BoardManager board = Object.FindObjectOfType<BoardManager>();
        // Each FlipBoard turns every lane, first to Right and then back to Left.
        board.FlipBoard();
        Assert.All(Object.FindObjectsOfType<Lane>(), l => Assert.Equal("Right", l.CurrentDirection));
        board.FlipBoard();
        Assert.All(Object.FindObjectsOfType<Lane>(), l => Assert.Equal("Left", l.CurrentDirection));
    }

    /// <summary>The game scene after its first frame, with spawning off, so that only what a test places is on the lanes.</summary>
    private static LaneManagerScript QuietGame()
    {
        Scenes.Open(1);
        Engine.Frame();
        LaneManagerScript lanes = Object.FindObjectOfType<LaneManagerScript>();
        // Frame runs scripts only on active objects, so the switched-off lane manager gets no more
        // Updates.
        lanes.gameObject.SetActive(false);
        return lanes;
    }

    /// <summary>
    /// The copy lands in the scene at height 0 and gets Awake, while the prefab itself stays
    /// outside the scene.
    /// </summary>
    private static GameObject Place(LaneManagerScript lanes, string tag, float x, float z) =>
        Object.Instantiate(lanes.DataPrefabs.First(p => p.tag == tag), new Vector3(x, 0f, z), Quaternion.identity);

    /// <summary>
    /// An object counts as alive only while it is active and in the scene. Destroy removes it at
    /// the end of the frame it was called in.
    /// </summary>
    private static bool Alive(GameObject gameObject) => Object.FindObjectsOfType<Transform>().Contains(gameObject.transform);

    private static void Until(System.Func<bool> done)
    {
        // The limit is 5000 frames, 100 s of game time. The assert afterwards fails the test if
        // the condition never came true.
        for (int frame = 0; frame < 5000 && !done(); frame++)
        {
            Engine.Frame();
        }
        Assert.True(done());
    }
}
