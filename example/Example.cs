/*
 * LayOut builds the scene on a freshly cleared world: the three managers, a hidden Play button,
 * then a Story344 whose fields get a material, three target points and five fighters built by
 * Player. Main steps Engine.Frame and compares its own counter with story.check after each frame.
 * It calls Play on the first frame the button is active, and stops two game seconds after step 13
 * or after 10000 frames.
 */
using System;
using UnityEngine;

/// <summary>
/// Does Unity's part: lays the scene out as its scene file would, runs frames of 1/60 s, presses Play once
/// the button shows, and prints each step and the closing state.
/// </summary>
public static class Example
{
    public static Story344 LayOut()
    {
        // Clears the static world, so each call to LayOut starts empty, as each test needs.
        Engine.NewScene();
        // AddComponent runs Awake at once, so each manager's static instance is set before the
        // story is built.
        new GameObject("Main Camera").AddComponent<CameraManager>();
        new GameObject("SoundManager").AddComponent<SoundManager>().hitFight = new GameObject("hitFight").AddComponent<AudioSource>();
        Uimanager ui = new GameObject("Uimanager").AddComponent<Uimanager>();
        ui.btnPlay = new GameObject("btnPlay");
        // Main and the tests wait for this to turn active, which Uimanager.OnOnCompleteStartStory
        // does.
        ui.btnPlay.SetActive(false);

        Story344 story = new GameObject("Story344").AddComponent<Story344>();
        story.sound = new GameObject("music");
        story.mtBlue = new Material();
        story.tagetStopWalk = Point("tagetStopWalk", 5, 0);
        story.tagetRunUp = Point("tagetRunUp", 2, 0);
        story.tagetFight = Point("tagetFight", 2, 0);
        story.boyMain = Player("boyMain", 0, 3);
        story.boyEnamy = Player("boyEnamy", 8, 0);
        story.enamy1 = Player("enamy1", 9, 0);
        story.enamy2 = Player("enamy2", 10, 0);
        story.enamy3 = Player("enamy3", 11, 0);
        return story;
    }

    static Transform Point(string name, float x, float y)
    {
        Transform point = new GameObject(name).transform;
        point.position = new Vector3(x, y, 0);
        return point;
    }

    static Transform Child(Transform parent, string name)
    {
        Transform child = new GameObject(name).transform;
        child.SetParent(parent, false);
        return child;
    }

    /// <summary>
    /// Children must be made in this order (model, head, body) because Playerlv3 reaches them by
    /// index 0, 1 and 2. With boyMain at (0, 3), its head sits at (0, 5).
    /// </summary>
    static Playerlv3 Player(string name, float x, float y)
    {
        Transform root = Point(name, x, y);
        root.gameObject.AddComponent<CapsuleCollider2D>();
        Transform model = Child(root, "model");
        Child(model, "mesh").gameObject.AddComponent<SkinnedMeshRenderer>();
        Child(root, "head").localPosition = new Vector3(0, 2, 0);
        Transform body = Child(root, "body");
        body.gameObject.SetActive(false);
        Child(body, "ragdoll").gameObject.AddComponent<Rigidbody2D>();
        Playerlv3 player = root.gameObject.AddComponent<Playerlv3>();
        // The animator goes on the model, so walking moves the model while the root stays put
        // until BackPlayerToPosAminXY.
        player.amin = model.gameObject.AddComponent<Animator>();
        return player;
    }

    static void Main()
    {
        Story344 story = LayOut();
        // Starts at -1 so that step 0 is printed too.
        int check = -1;
        bool pressed = false;
        float end = float.MaxValue;
        // The frame cap also ends the run if step 13 never comes.
        for (int frame = 0; frame < 10000 && Time.time < end; frame++)
        {
            Engine.Frame(1 / 60f);
            // One frame can pass several steps: each is printed.
            while (check < story.check)
            {
                check++;
                Console.WriteLine(FormattableString.Invariant($"{Time.time:0.00}s step {check}: boyMain {story.boyMain.amin.transform.position}, boyEnamy {story.boyEnamy.amin.transform.position}"));
                // Step 13 leaves two more seconds of game time; with a time scale below 1, that
                // takes more frames.
                if (check == 13) end = Time.time + 2;
            }
            // pressed keeps Play to one call while the button stays shown.
            if (!pressed && Uimanager.instance.btnPlay.activeSelf)
            {
                pressed = true;
                Console.WriteLine(FormattableString.Invariant($"{Time.time:0.00}s Play pressed"));
                story.Play();
            }
        }
        foreach (Playerlv3 p in new[] { story.boyMain, story.boyEnamy, story.enamy1, story.enamy2, story.enamy3 })
        {
            // icon stays null when CreateIcon never ran, and an icon without a sprite prints
            // blank.
            string icon = p.icon == null ? "none" : p.icon.GetComponent<SpriteRenderer>().sprite?.name;
            Console.WriteLine($"{p.gameObject.name}: {(p.amin.gameObject.activeSelf ? "alive" : "dead")}, body velocity {p.transform.GetChild(2).GetChild(0).GetComponent<Rigidbody2D>().velocity}, icon {icon}");
        }
        Console.WriteLine($"hit sound played: {SoundManager.instance.hitFight.isPlaying}, music on: {story.sound.activeSelf}, time scale: {Time.timeScale}, camera at {CameraManager.instance.transform.position}");
    }
}
