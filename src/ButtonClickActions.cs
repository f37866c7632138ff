/*
 * Handles UI button presses for menus, the sound and music toggles, and a few reward buttons.
 * Awake writes "True" for any missing sound or music preference, then syncs the toggles and music
 * playback from the stored values. Start looks up the GameController and analytics objects.
 * Preferences are stored as bool.ToString output, and each check compares against "True".
 * actionOfButton dispatches on a string key, usually logging a screen, playing the click sound and
 * asking GameController to open a menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonClickActions : MonoBehaviour
{
    public GameController GC;
    public Toggle Sounds;
    public Toggle Musics;
    public AudioSource MusicSource;
    public AudioClip ClickSound;
    public GoogleAnalyticsV4 googleAnalytics;
    public CanvasGroup MG; //More Games Panel
    void Awake()
    {
        // Defaults must exist before musicSetting and soundSetting read them, or a first run would
        // treat both as off.
        if (!PlayerPrefs.HasKey("Sounds")) PlayerPrefs.SetString("Sounds", "True");
        if (!PlayerPrefs.HasKey("Musics")) PlayerPrefs.SetString("Musics", "True");
        musicSetting();
        soundSetting();
    }
    void Start () {
        // Looked up in Start, after Awake, so any Inspector assignment is overwritten here.
        GC = FindObjectOfType<GameController>();
        googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();
    }
	
	void Update () {
	
	}

    /// <summary>
    /// Needs an AudioSource on this same GameObject. The sound preference is read on every press,
    /// so a change from setSound takes effect on the next click.
    /// </summary>
    public void click()
    {
        if(PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            GetComponent<AudioSource>().PlayOneShot(ClickSound);
        }
    }
    void musicSetting()
    {
        // Any stored value other than exactly "True" counts as off, both for playback and for the
        // toggle state.
        if(PlayerPrefs.GetString("Musics").Equals("True"))
        {
            MusicSource.Play();
            Musics.isOn = true;
        }
        else
        {
            MusicSource.Stop();
            Musics.isOn = false;
        }
    }
    void soundSetting()
    {
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            Sounds.isOn = true;
        }
        else
            Sounds.isOn = false;
    }
    public void setSound(bool s)
    {
        // Nothing plays continuously for sound, so only the stored string changes; later click
        // calls read it.
        PlayerPrefs.SetString("Sounds", s.ToString());
        print("Sound is " + s);
    }
    public void setMusic(bool m)
    {
        PlayerPrefs.SetString("Musics", m.ToString());
        // Reapplied at once so the music starts or stops as soon as the toggle changes.
        musicSetting();
        print("Music is " + m);
    }
    /// <summary>
    /// Unknown keys do nothing. Analytics calls are skipped when no GoogleAnalyticsV4 was found.
    /// For example, "cash" adds 50 with no click sound or screen log.
    /// </summary>
    public void actionOfButton(string btn_type)
    { 
        if (btn_type == "store")
        {
            if (googleAnalytics != null)
            {
                googleAnalytics.LogScreen("Store Screen");
            }
            click();
            GC.OpenMenu("GameStore");
           
        }
        else if (btn_type == "play_to_levels")
        {
            if (googleAnalytics != null)
                googleAnalytics.LogScreen("Season Selection Screen");
            click();
            GC.OpenMenu("SeasonSelection");
          }
        else if (btn_type == "game_tasks")
        {
            click();
            GC.OpenMenu("Tasks");
            // Opens the Tasks menu first, then selects its daily tab.
            GC.OpenTask("DailyTasks");
        }
        else if (btn_type == "achievements")
        {
            if (googleAnalytics != null)
                googleAnalytics.LogScreen("Game Achevements Screen");
            click();
            GC.OpenTask("GameAch");
        }
        else if (btn_type == "leaderboard")
        {
            click();
            // Switches scenes by build index 3 instead of going through GC.
            Application.LoadLevel(3);
        }
        else if (btn_type == "daily_tasks")
        {
            if (googleAnalytics != null)
                googleAnalytics.LogScreen("Daily Task Screen");
            click();
            GC.OpenTask("DailyTasks");
        }
        else if (btn_type == "back_to_main")
        {
            if (googleAnalytics != null)
                googleAnalytics.LogScreen("Home Screen");
            click();
            GC.OpenMenu("MainMenu");
        }
        else if (btn_type == "GunStore")
        {
            if (googleAnalytics != null)
                googleAnalytics.LogScreen("Gun Store Screen");
            click();
            GC.OpenMenu("GunStore");
        }
        else if(btn_type == "settings")
        {
            GC.OpenMenu("Settings");
            click();
        }
        else if(btn_type == "cash")
        {
            GC.UpdateCash(50);
        }
        else if(btn_type == "gold")
        {
            GC.UpdateGold(100);
        }
        else if(btn_type == "xp")
        {
            GC.UpdateXP(10);
        }
        else if(btn_type == "energy")
        {
            GC.UpdateEnergy(1);
        }
        else if (btn_type == "back")
        {
            click();
            GC.Back();
        }
        else if (btn_type == "PopUpBeforeVideo")
        {
            click();
            // Each press creates a new popup from GC's prefab.
            GameObject popUpforVideo = ((GameObject) Instantiate(GC.popup));
            popUpforVideo.name = "WatchVideo";
            popUpforVideo.GetComponent<PopUp>().setPopUp("Watch Video!", "Watch Video and get reward of 100 Cash", "Watch Now", "RewardedVideo");
            // Passing false keeps the prefab's local layout under GC's object instead of
            // preserving its world position.
            popUpforVideo.gameObject.transform.SetParent(GC.gameObject.transform, false);
        }
        else if (btn_type == "rateus")
        {
            click();
            // The store link is built from the app's own bundle identifier.
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
        }
        else if (btn_type == "moregames")
        {
            click();
            // Alpha, raycast blocking and interactability change together, so the hidden panel
            // never catches input.
            MG.alpha = 1;
            MG.blocksRaycasts = true;
            MG.interactable = true;
        }
        else if (btn_type == "moregameback")
        {
            MG.alpha = 0;
            MG.blocksRaycasts = false;
            MG.interactable = false;
            // Closing the panel also shows an ad.
            AllAds.Instance.ShowUnityAds();
        }

    }
    
}
