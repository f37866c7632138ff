// Example host: plays the engine's part for the game's scripts. It builds the scenes "Main" (0) and
// "GamePlay" (1) in code, with the objects and fields the editor would have set, loads the scene
// named by its first argument, then reads commands, one a line:
//   <object> <method> [argument]   press a button: SendMessage to the named active object, then a frame
//   wait <seconds>                 run frames at a fixed step
//   show                           print the active objects and what they show
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Each frame advances Time.deltaTime by Step × Time.timeScale, so a frame moves no scaled time
    /// while timeScale is 0. "wait" turns seconds into a frame count with Math.Round(seconds /
    /// Step). For example, "wait 1" runs 50 frames, while "wait 0.01" gives Math.Round(0.5) = 0
    /// under the default to-even rounding and runs none.
    /// </summary>
    const float Step = 0.02f;

    /// <summary>
    /// The scenes must be registered before Start or the tests load one. Engine.Load looks a scene
    /// up by index or by name in this list, and any other scene only logs an error.
    /// </summary>
    static Host()
    {
        Engine.Register(0, "Main", BuildMain);
        Engine.Register(1, "GamePlay", BuildGamePlay);
    }

    public static void Main(string[] args)
    {
        // Start is called first and Run after it, because Run's commands can find only objects of
        // a scene that is already built.
        Start(args.Length > 0 ? args[0] : "Main");
        Run(Console.In);
    }

    public static void Start(string scene)
    {
        // LoadLevel only marks the scene as pending. The frame after it builds the scene, runs
        // Awake and OnEnable, and then runs the first Start and Update.
        Application.LoadLevel(scene);
        Engine.Frame(Step);
    }

    public static void Run(TextReader input)
    {
        for (string line; (line = input.ReadLine()) != null;)
        {
            // At most three parts are taken, so everything after the method name stays one
            // argument with its inner spaces. Repeated spaces between words give no empty entries.
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "wait")
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Step); i > 0; i--) Engine.Frame(Step);
            else if (words[0] == "show")
                foreach (GameObject root in Engine.Objects.Where(g => g.transform.parent == null).ToList()) Show(root, "");
            else if (words.Length < 2 || !(GameObject.Find(words[0]) is GameObject target))
                Console.WriteLine("No active object for: " + line);
            else
            {
                // Engine.Call converts the text argument to the method's parameter type, so
                // "setSound False" arrives as the bool false. The frame after it lets Start,
                // Update and coroutines react, as they would after a click.
                target.SendMessage(words[1], words.Length > 2 ? words[2] : null);
                Engine.Frame(Step);
            }
        }
    }

    static void Show(GameObject go, string indent)
    {
        // An inactive object is left out together with all of its children.
        if (!go.activeSelf) return;
        // Each shown object gets one line: its name, then a marker for each component it has. For
        // example, a Toggle named Sounds that is off prints "Sounds [off]".
        Console.WriteLine(indent + go.name + string.Concat(go.GetComponents<Component>().Select(c => c switch
        {
            Text t => " \"" + t.text + "\"",
            Image i => " fill " + i.fillAmount.ToString(CultureInfo.InvariantCulture),
            Toggle t => t.isOn ? " [on]" : " [off]",
            Button b => b.interactable ? " [button]" : " [button, off]",
            CanvasGroup g => g.alpha > 0 ? " [panel shown]" : " [panel hidden]",
            AudioSource a => a.isPlaying ? " [playing]" : "",
            _ => ""
        })));
        foreach (Transform child in go.transform) Show(child.gameObject, indent + "  ");
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // A null parent makes the object a root, which "show" lists first.
        go.transform.SetParent(parent?.transform);
        // An object made inactive here is skipped when the built scene is woken, and gets Awake
        // and OnEnable only once something activates it.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    static void BuildMain()
    {
        Obj("GoogleAnalytics").AddComponent<GoogleAnalyticsV4>();
        Obj("UIManager").AddComponent<UIManager>();
        GameObject canvas = Obj("Canvas");
        GameController gc = canvas.AddComponent<GameController>();
        ButtonClickActions menu = canvas.AddComponent<ButtonClickActions>();
        canvas.AddComponent<AudioSource>();
        menu.ClickSound = new AudioClip { name = "Click" };
        menu.MusicSource = Add<AudioSource>("Music", canvas);
        // The order of Menus matters: Menus[3] (Tasks) holds the task tabs and Menus[5] (Settings)
        // holds the two toggles. Only MainMenu starts active.
        gc.Menus = new[] { "MainMenu", "GameStore", "SeasonSelection", "Tasks", "GunStore", "Settings" }
            .Select(n => Obj(n, canvas, n == "MainMenu")).ToArray();
        gc.TaskTabs = new[] { "DailyTasks", "GameAch" }.Select(n => Obj(n, gc.Menus[3], n == "DailyTasks")).ToArray();
        menu.Sounds = Add<Toggle>("Sounds", gc.Menus[5]);
        menu.Musics = Add<Toggle>("Musics", gc.Menus[5]);
        menu.MG = Add<CanvasGroup>("MoreGames", canvas);
        // The more-games panel starts hidden, with alpha 0.
        menu.MG.alpha = 0;
        gc.popup = PopUpPrefab();

        // The results screen is built as a root here and taken out of the scene by Engine.Prefab
        // at the end. GameController.Start then adds a copy under the canvas only when GameStatus
        // is GameUp or GameOver.
        GameUp results = Add<GameUp>("GameUp", null);
        GameObject r = results.gameObject;
        results.LevelRewardCash = Add<Text>("Cash", r);
        results.LevelRewardGold = Add<Text>("Gold", r);
        results.BonusRewardCash = Add<Text>("Bonus", r);
        results.ScoreTxt = Add<Text>("Score", r);
        results.HS_Text = Add<Text>("HeadShots", r);
        results.XPReward = Add<Text>("XP", r);
        results.XPNeededTxt = Add<Text>("XPNeeded", r);
        results.LvLTxt = Add<Text>("LvL", r);
        results.xpBar = Add<Image>("XPBar", r);
        results.LvLParticles = Add<ParticleSystem>("LvLParticles", r);
        results.CollectButtton = Add<Button>("Collect", r).gameObject;
        results.Bonus_Lvl = Add<Text>("BonusLevel", r);
        results.Bonus_Btn = Add<Button>("BonusButton", r);
        results.Bonus_Btn.interactable = false;
        // The message box starts inactive, so its Text and message script wake only once it is
        // activated.
        results.messageBox = Obj("MessageBox", r, false);
        results.messageBox.AddComponent<Text>();
        results.messageBox.AddComponent<MessageBoxZalrotro>();
        gc.results = Engine.Prefab(r);
    }

    static void BuildGamePlay()
    {
        Obj("GoogleAnalytics").AddComponent<GoogleAnalyticsV4>();
        GamePlayController gpc = Add<GamePlayController>("GamePlayController", null);
        gpc.gameObject.AddComponent<AudioSource>();
        gpc.click = new AudioClip { name = "Click" };
        gpc.CanvasObj = Obj("Canvas");
        gpc.blacky = Add<Image>("Blacky", gpc.CanvasObj);
        gpc.PopObj = PopUpPrefab();
        gpc.pauseMenu = Engine.Prefab(Obj("PauseMenu"));
        gpc.LoadingObj = Engine.Prefab(Add<Loading>("Loading", null).gameObject);
        // Ten levels are built, all inactive, each holding three enemies that its TestingScript
        // lists.
        gpc.Levels = new GameObject[10];
        for (int i = 0; i < gpc.Levels.Length; i++)
        {
            GameObject level = gpc.Levels[i] = Obj("Level" + (i + 1), null, false);
            level.AddComponent<TestingScript>().Enemies =
                Enumerable.Range(1, 3).Select(n => Add<Enemy>("Enemy" + n, level).gameObject).ToArray();
        }
    }

    static GameObject PopUpPrefab()
    {
        // The popup stays a prefab outside the scene. Instantiate copies it and points the copy's
        // Title, Message and ButtonText at the copy's own Text components.
        PopUp popUp = Add<PopUp>("PopUp", null);
        popUp.Title = Add<Text>("Title", popUp.gameObject);
        popUp.Message = Add<Text>("Message", popUp.gameObject);
        popUp.ButtonText = Add<Text>("Button", popUp.gameObject);
        popUp.ButtonText.gameObject.AddComponent<Button>();
        return Engine.Prefab(popUp.gameObject);
    }
}
