/*
 * Each test presses buttons of the Main scene through the example host, then checks which panels
 * are active, what PlayerPrefs hold and what was printed. Play loads the scene and runs the first
 * commands. Run sends more commands to the same scene. A second Play reloads the scene, which
 * shows what is read back from the stored PlayerPrefs. HostTest clears PlayerPrefs before each
 * test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : HostTest
{
    /// <summary>
    /// The result lists every panel whose own active flag is set, so a single name means exactly
    /// one panel is shown.
    /// </summary>
    static string Shown(GameObject[] panels) => string.Join(",", panels.Where(p => p.activeSelf).Select(p => p.name));

    [Fact]
    public void SoundAndMusicFollowTheStoredSettings()
    {
        Play("Main", "Canvas click");
        ButtonClickActions menu = GameObject.FindObjectOfType<ButtonClickActions>();
        Assert.Equal("True", PlayerPrefs.GetString("Sounds"));
        Assert.True(menu.Sounds.isOn && menu.Musics.isOn && menu.MusicSource.isPlaying);

        Run("Canvas setSound False", "Canvas setMusic False", "Canvas click");
        Assert.Equal("False", PlayerPrefs.GetString("Sounds"));
        Assert.Equal("False", PlayerPrefs.GetString("Musics"));
        Assert.False(menu.MusicSource.isPlaying);
        // Across both runs exactly one line may report the click sound, so the click made after
        // sounds were turned off must play nothing.
        Assert.Single(output.ToString().Split('\n'), l => l.Contains("plays Click"));

        Play("Main");
        menu = GameObject.FindObjectOfType<ButtonClickActions>();
        // After the reload, both toggles and the music must start off, taken only from the stored
        // False values.
        Assert.False(menu.Sounds.isOn || menu.Musics.isOn || menu.MusicSource.isPlaying);
    }

    [Fact]
    public void OneMenuShowsAtATimeAndBackReturns()
    {
        Play("Main");
        GameController gc = GameObject.FindObjectOfType<GameController>();
        // As in a scene with no analytics object, where Start leaves the field null.
        GameObject.FindObjectOfType<ButtonClickActions>().googleAnalytics = null;
        // Each step reads "button:expected menu". The back steps retrace GunStore, then
        // SeasonSelection. An unknown button leaves the shown menu as it was, and back on the main
        // menu stays there.
        foreach (string step in new[] { "store:GameStore", "play_to_levels:SeasonSelection", "GunStore:GunStore",
                     "settings:Settings", "back:GunStore", "back:SeasonSelection", "unknown:SeasonSelection",
                     "game_tasks:Tasks", "back_to_main:MainMenu", "back:MainMenu" })
        {
            Run("Canvas actionOfButton " + step.Split(':')[0]);
            Assert.Equal(step.Split(':')[1], Shown(gc.Menus));
        }
        Run("Canvas actionOfButton game_tasks");
        Assert.Equal("DailyTasks", Shown(gc.TaskTabs));
        Run("Canvas actionOfButton achievements");
        Assert.Equal("GameAch", Shown(gc.TaskTabs));
        Run("Canvas actionOfButton daily_tasks");
        Assert.Equal("DailyTasks", Shown(gc.TaskTabs));
    }

    [Fact]
    public void GrantsAreKeptAndXpRaisesTheLevel()
    {
        Play("Main", "Canvas actionOfButton cash", "Canvas actionOfButton gold", "Canvas actionOfButton energy");
        Assert.Equal(new[] { 50, 100, 1 }, new[] { "Cash", "Gold", "Energy" }.Select(k => PlayerPrefs.GetInt(k)));

        for (int i = 0; i < 11; i++) Run("Canvas actionOfButton xp");
        GameController gc = GameObject.FindObjectOfType<GameController>();
        // These values follow UpdateXP: once the total reaches 100, the level-1 target, the level
        // rises to 2, the next target becomes 200 and the rest (10 here) is kept.
        Assert.Equal((2, 200, 10), (gc.currentLvl, gc.nextTargetXp, PlayerPrefs.GetInt("XP")));

        Play("Main");
        // The level read again in Awake after the reload must still be 2.
        Assert.Equal(2, GameObject.FindObjectOfType<GameController>().currentLvl);
    }

    [Fact]
    public void LeaderboardLoadsBuildIndexThree()
    {
        Play("Main", "Canvas actionOfButton leaderboard");
        // Build index 3 is not registered by the host, so Engine.Load logs this error and no scene
        // is loaded.
        Assert.Contains("Scene '3' couldn't be loaded", output.ToString());
    }

    [Fact]
    public void VideoOfferPopupAsksForAnAdAndCloses()
    {
        Play("Main", "Canvas actionOfButton PopUpBeforeVideo");
        PopUp popUp = Find<PopUp>("WatchVideo");
        Assert.Equal("Watch Video!", popUp.Title.text);
        // The popup copy must sit under the canvas, not at the root.
        Assert.Same(GameObject.Find("Canvas").transform, popUp.transform.parent);

        Run("WatchVideo buttonClick");
        Assert.Null(GameObject.Find("WatchVideo"));
        Assert.Contains("Ads: ShowUnityAds", output.ToString());
    }

    [Fact]
    public void RateUsOpensTheStorePage()
    {
        Play("Main", "Canvas actionOfButton rateus");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier, output.ToString());
    }

    [Fact]
    public void MoreGamesPanelShowsAndHides()
    {
        Play("Main", "Canvas actionOfButton moregames");
        CanvasGroup panel = GameObject.FindObjectOfType<ButtonClickActions>().MG;
        Assert.True(panel.alpha == 1 && panel.blocksRaycasts && panel.interactable);

        Run("Canvas actionOfButton moregameback");
        // The back button must set all three panel values off again.
        Assert.False(panel.alpha == 1 || panel.blocksRaycasts || panel.interactable);
        Assert.Contains("Ads: ShowUnityAds", output.ToString());
    }
}
