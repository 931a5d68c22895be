/*
 * Builds every scene and prefab in code. Install gives Build to Engine as the scene loader and
 * registers the clips, sprites and prefabs that Resources.Load hands back; Build then picks a
 * builder by scene name. Game scenes share Frame, which makes the player box, the camera, the
 * microphone object and the canvas. Each scene then lays out ground, flag and obstacle boxes
 * through Box, which takes a centre and a size. Every button goes through Button, which records it
 * in buttons so Program.Click can refuse a hidden one by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

/// <summary>
/// The scenes and prefabs, which are engine data: each is built here with just the objects, names,
/// tags, components and field values that the scripts look up or are handed. Missing art is blank.
/// </summary>
public static class Scenes
{
    public const string DEMO = "SceneDemo";

    /// <summary>The buttons of the scenes, each named after the method it is wired to.</summary>
    public static readonly List<GameObject> buttons = new List<GameObject>();

    /// <summary>Sets the scene loader and registers the prefabs, clips and sprites of Resources.</summary>
    public static void Install()
    {
        // Every name passed to SceneManager.LoadScene reaches Build through Engine.LoadScene.
        Engine.SceneLoader = Build;
        // Each clip is one second of mono sound: 44100 samples at 44100 Hz.
        foreach (string clip in new[] { "button", "background", "dead", "success", "jump" })
            Resources.Register("Musics/" + clip, AudioClip.Create(clip, 44100, 1, 44100, false));
        foreach (string language in new[] { "jianti", "fanti", "ko", "vn", "th", "eng" })
            Resources.Register("Images/shuiyin_" + language, Sprite.Create(new Texture2D(64, 32), new Rect(0, 0, 64, 32), Vector2.zero));
        // Built under an inactive holder, so no script of a prefab wakes.
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        GameObject promotion = UI("ImagePromotion", holder, typeof(Image), typeof(PromotionCs));
        UI("Reward_txt", UI("Reward", promotion), typeof(Text));
        Register("Prefabs/ImagePromotion", promotion);
        Register("Prefabs/obstacle", Obstacle(0, 0, holder));
        // Unlike the obstacle prefab, obstacle_up_new is a bare box named obstacle_up, with no
        // Rigidbody2D and no Obstacle script.
        Register("Prefabs/obstacle_up_new", Box("obstacle_up", Constants.Tag.TAG_OBSTACLE, 0, 0, 1, 1, holder));
        Object.Destroy(holder);
    }

    static void Register(string path, GameObject prefab)
    {
        Resources.Register(path, prefab);
        // In Unity, destroying a GameObject destroys its children too, so each prefab is
        // unparented before the holder goes; with false, its local position and scale become its
        // world ones.
        prefab.transform.SetParent(null, false);
    }

    static void Build(string scene)
    {
        // The full names are tested before the prefix test, so a name that also starts with
        // Constants.Scene.GAME is still matched exactly. The text after the prefix must be an
        // integer, or int.Parse throws, and an unknown name only logs.
        if (scene == Constants.Scene.START) Start();
        else if (scene == Constants.Scene.GAME_ENDLESS) Endless();
        else if (scene == DEMO) Demo();
        else if (scene.StartsWith(Constants.Scene.GAME)) Stage(int.Parse(scene.Substring(Constants.Scene.GAME.Length)));
        else Debug.LogError("no scene " + scene);
    }

    static void Start()
    {
        GameObject canvas = UI("Canvas", null);
        var start = new GameObject("StartController").AddComponent<StartController>();
        start.left = Button("leftClick", canvas);
        start.right = Button("rightClick", canvas);
        // startGame and startGameEndless are not handed to StartController; they are only recorded
        // in buttons, for the hidden test of Program.Click.
        Button("startGame", canvas);
        Button("startGameEndless", canvas);
        start.levelTxt = Label("Stage", canvas);
        start.title = Label("Title", canvas);
        start.diable_tips = Label("DisableTips", canvas);
    }

    /// <summary>A stage: one way from the start ground to the flag, over the stage's kind of ground.</summary>
    static void Stage(int n)
    {
        // The player box is 1.2 high, so with its centre at -3.4 its bottom sits at -4, the top of
        // the stage grounds.
        Frame(false, -3.4f);
        Ground(-2, 20, -4);
        // Stages 1 and 3 set their own flag and return; every other number breaks to the shared
        // last ground and flag, and any number outside 1 to 5 takes the default layout.
        switch (n)
        {
            case 1:
                Ground(11, 6, -4);
                Flag(12, -4);
                return;
            case 2:
                Ground ride = Ground(13, 3, -4);
                ride.moveH = true;
                ride.moveHRange = 7;
                break;
            case 3:
                Ground lift = Ground(11, 3, -4);
                lift.moveY = true;
                lift.moveYRange = 5;
                Ground(20, 10, -2);
                Flag(23, -2);
                return;
            case 4:
                Ground(12, 6, -4).fall = true;
                break;
            case 5:
                Ground drop = Ground(12, 6, -4);
                drop.autoFall = true;
                drop.autoFallSpeed = 1;
                break;
            default:
                Ground(14, 8, -4);
                Obstacle(16, -1, null);
                break;
        }
        // The shared end: a ground from x 18 to 30 under a flag at x 28.
        Ground(24, 12, -4);
        Flag(28, -4);
    }

    /// <summary>The endless run: a first ground that makes the rest, and a mountain that makes more.</summary>
    static void Endless()
    {
        // The player's bottom is at -2.64 - 0.6 = -3.24, the top of the first endless ground,
        // which is 2 high and spans x -12 to 18.
        Frame(true, -2.64f);
        Ground(3, 30, -3.24f, 2);
        var mountain = new GameObject("mountain");
        mountain.transform.position = new Vector3(0, -9, 5);
        mountain.transform.localScale = new Vector3(8, 6, 1);
        mountain.AddComponent<Renderer>();
        mountain.AddComponent<Mountain>();
    }

    static void Demo()
    {
        UI("Canvas", null);
        new GameObject("demo").AddComponent<demo>();
    }

    /// <summary>The camera, the capsule, the microphone and the UI of a game scene.</summary>
    static void Frame(bool endless, float manY)
    {
        GameObject man = Box("man", Constants.Tag.TAG_PLAYER, 0, manY, 0.8f, 1.2f, null);
        man.AddComponent<Rigidbody2D>();
        man.AddComponent<Animator>();

        // Camera.main returns this camera only if the tag is "MainCamera" and the object is active
        // in the scene.
        var camera = new GameObject("Main Camera") { tag = Constants.Tag.TAG_MAIN_CAMERA };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 5.4f;
        camera.AddComponent<CameraSizeControl>().portrait = false;
        var follow = camera.AddComponent<FollowTarget>();
        follow.target = man;
        follow.minY = 0;
        follow.maxY = 3;
        var view = camera.AddComponent<BoxCollider2D>();
        view.isTrigger = true;
        // The view is 2 × 5.4 = 10.8 high and 10.8 × 1920 / 1080 = 19.2 wide at the default
        // screen; this trigger is 1.2 times both.
        view.size = new Vector2(23.04f, 12.96f);

        new GameObject("MicrophoneInput").AddComponent<MicrophoneInput>();

        GameObject canvas = UI("Canvas", null);
        GameObject clock = endless ? UI("Length", canvas, typeof(Text), typeof(Length)) : UI("Time", canvas, typeof(Text), typeof(TimeCount));
        man.AddComponent<Man>().slider = UI("Slider", canvas, typeof(Slider)).GetComponent<Slider>();
        UI("Tips", canvas, typeof(Text), typeof(Tips));
        GameObject panel = UI("FailPanel", canvas);
        var controller = canvas.AddComponent<Controller>();
        controller.FailPanel = panel;
        controller.TimeValue = endless ? null : clock;
        controller.lastScore = Label("LastScore", panel);
        controller.bestScore = Label("BestScore", panel);
        controller.title = Label("ResultTitle", panel);
        controller.shareBtn = Button("share", panel);
        controller.replayBtn = Button("replay", panel);
        controller.nextBtn = Button("next", panel);
        foreach (string method in new[] { "rate", "gp", "showRank" }) Button(method, panel);
        Button("back", canvas);
        // Hiding the panel last makes its buttons, replay and next among them, count as hidden for
        // Click until the panel is shown.
        panel.SetActive(false);

        var mark = new GameObject("water_mask");
        mark.AddComponent<Camera>();
        mark.AddComponent<Image>();
        mark.AddComponent<water_mask>();
    }

    static Ground Ground(float x, float width, float top, float height = 1)
    {
        // x is the centre and top the upper edge: Ground(-2, 20, -4) spans x -12 to 8 and y -5 to
        // -4.
        return Box("ground", Constants.Tag.TAG_GROUND, x, top - height / 2, width, height, null).AddComponent<Ground>();
    }

    static void Flag(float x, float top)
    {
        // With height 10 and its centre 5 above top, the flag rises from the ground's top:
        // Flag(28, -4) spans y -4 to 6.
        Box("flag", Constants.Tag.TAG_SUCCESS, x, top + 5, 0.5f, 10, null);
    }

    static GameObject Obstacle(float x, float y, GameObject parent)
    {
        GameObject obstacle = Box("obstacle", Constants.Tag.TAG_OBSTACLE, x, y, 1, 1, parent);
        obstacle.AddComponent<Rigidbody2D>();
        obstacle.AddComponent<Obstacle>();
        return obstacle;
    }

    /// <summary>A box of the given size: blank art and a collider of the same size.</summary>
    static GameObject Box(string name, string tag, float x, float y, float width, float height, GameObject parent)
    {
        var box = new GameObject(name) { tag = tag };
        if (parent != null) box.transform.SetParent(parent.transform, false);
        box.transform.position = new Vector3(x, y, 0);
        box.transform.localScale = new Vector3(width, height, 1);
        box.AddComponent<Renderer>();
        box.AddComponent<BoxCollider2D>();
        return box;
    }

    static GameObject UI(string name, GameObject parent, params Type[] components)
    {
        var ui = new GameObject(name, typeof(RectTransform));
        if (parent != null) ui.transform.SetParent(parent.transform, false);
        foreach (Type type in components) ui.AddComponent(type);
        return ui;
    }

    static GameObject Button(string method, GameObject parent)
    {
        GameObject button = UI(method, parent);
        // The list is never cleared, so buttons of unloaded scenes stay in it until Program.Click
        // removes the destroyed ones.
        buttons.Add(button);
        return button;
    }

    static Text Label(string name, GameObject parent)
    {
        return UI(name, parent, typeof(Text)).GetComponent<Text>();
    }
}
