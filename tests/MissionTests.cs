/*
 * Drives the GamePlay scene through scripted commands and checks the mission rules that show up in
 * PlayerPrefs, Time.timeScale and the scene graph: the level setup on start, the first-run hint,
 * the countdown, enemy deaths and scoring, winning, dying and the pause menu. Each test first
 * selects a series and level, then plays a scene and runs commands such as waits, component method
 * calls and button clicks. Results are read back from the GamePlayController found in the scene
 * and from the captured output log.
 */
using UnityEngine;
using Xunit;

public class MissionTests : HostTest
{
    /// <summary>
    /// Looked up afresh on each access, so it follows whichever GamePlay scene is loaded, including
    /// after a replay reloads it.
    /// </summary>
    static GamePlayController Controller => GameObject.FindObjectOfType<GamePlayController>();

    [Fact]
    public void StartReadsTheLevelSetupAndShowsThatLevel()
    {
        // Level 2 of the series becomes LevelNo 1 with a target of two kills and a 120-second
        // clock that has barely started; a LevelBonus left over from before is cleared to 0 on
        // start.
        SelectLevel("Primary", 2);
        PlayerPrefs.SetInt("LevelBonus", 7);
        Play("GamePlay");
        Assert.NotNull(GameObject.Find("Level2"));
        Assert.Null(GameObject.Find("Level1"));
        Assert.Equal((1, 2), (Controller.LevelNo, Controller.total_target));
        Assert.InRange(Controller.time, 119.9f, 120f);
        Assert.Equal(0, PlayerPrefs.GetInt("LevelBonus"));
        Assert.Contains("Analytics event: Game Play  Primary Level 2 / Playing", output.ToString());
    }

    [Fact]
    public void FirstRunHintHoldsTheMissionUntilOk()
    {
        // Deleting the Hint key simulates a first run: the hint popup stops time at scale 0, so
        // two seconds of waiting leave the clock at a full 120.
        SelectLevel("Primary", 1);
        PlayerPrefs.DeleteKey("Hint");
        Play("GamePlay", "wait 2");
        Assert.Equal("Sensitivity Option", Find<PopUp>("Hint").Title.text);
        Assert.Equal((0f, 120f), (Time.timeScale, Controller.time));

        // Dismissing the hint restores scale 1, after which the clock drops about one second per
        // second waited; the replay below shows the hint is not shown again.
        Run("Hint buttonClick", "wait 1");
        Assert.Null(GameObject.Find("Hint"));
        Assert.Equal(1f, Time.timeScale);
        Assert.InRange(Controller.time, 118.9f, 119.1f);

        Play("GamePlay");
        Assert.Null(GameObject.Find("Hint"));
    }

    [Fact]
    public void CountdownRunsWhilePlayingOnly()
    {
        SelectLevel("Primary", 1);
        Play("GamePlay", "wait 10");
        Assert.InRange(Controller.time, 109.9f, 110.1f);
        float left = Controller.time;
        // While paused, the clock keeps exactly its value.
        Run("GamePlayController setPauseStatus true", "wait 2");
        Assert.Equal(left, Controller.time);

        // After resuming and dying, a 0.05-second wait takes only 0.02 off the clock, so counting
        // stops once the death is handled instead of running for the whole wait.
        Run("GamePlayController setPauseStatus false", "GamePlayController PlayerDead", "wait 0.05");
        Assert.Equal(left - 0.02f, Controller.time, 3);
    }

    [Fact]
    public void EnemyDiesOnceAndReportsItsScore()
    {
        SelectLevel("Primary", 1);
        // The first 60 damage leaves Enemy1 alive and scores nothing.
        Play("GamePlay", "Enemy1 ApplyDamage 60");
        Enemy enemy = Find<Enemy>("Enemy1");
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerGameScore"));

        // The second 60 kills it for 10 score and 5 level bonus; the direct 100 damage that
        // follows hits the already dead enemy, and the unchanged totals show it is not awarded
        // twice.
        Run("Enemy1 ApplyDamage 60");
        enemy.ApplyDamage(100);
        Assert.Null(GameObject.Find("Enemy1"));
        Assert.Equal((10, 5), (PlayerPrefs.GetInt("PlayerGameScore"), PlayerPrefs.GetInt("LevelBonus")));

        // Each of the two remaining enemies adds 10, which brings the score to 30.
        Run("Level1 Kill_all");
        Assert.Null(GameObject.Find("Enemy2") ?? GameObject.Find("Enemy3"));
        Assert.Equal(30, PlayerPrefs.GetInt("PlayerGameScore"));
    }

    [Theory] // Three kills against a target of two start the win once
    [InlineData("Primary", 1, 3, 0)]
    [InlineData("Primary", 10, 11, 0)]
    [InlineData("Daily", 3, 5, 0)]
    [InlineData("Daily", 10, 2, 0)]
    [InlineData("Support", 10, 2, 1)]
    public void WinProgressesBySeriesAndGoesToMain(string series, int level, int levelComp, int contracts)
    {
        SelectLevel(series, level);
        // The status and series progress are written within 2.9 seconds, while GamePlay is still
        // loaded; Main with the results screen follows within the next 0.2 seconds.
        Play("GamePlay", "Level" + level + " Kill_all", "wait 2.9");
        Assert.Equal("GameUp", PlayerPrefs.GetString("GameStatus"));
        Assert.Equal(levelComp, PlayerPrefs.GetInt("S1" + series + "_LevelComp"));
        Assert.Equal(contracts, PlayerPrefs.GetInt("GameContracts"));
        Assert.Equal(series == "Daily" ? "Done" : "", PlayerPrefs.GetString("DailyMission"));
        Assert.Equal("GamePlay", Application.loadedLevelName);

        Run("wait 0.2");
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("GameUp(Clone)"));
    }

    [Fact]
    public void DeathEndsTheMissionAndFreezesTime()
    {
        SelectLevel("Daily", 1);
        // A Daily death marks the daily task NotDone, moves to Main within 0.2 seconds and leaves
        // time frozen at scale 0.
        Play("GamePlay", "GamePlayController PlayerDead", "wait 0.2");
        Assert.Equal(("GameOver", "NotDone"), (PlayerPrefs.GetString("GameStatus"), PlayerPrefs.GetString("DailyMission")));
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void PauseMenuReplaysOrGoesToMain()
    {
        SelectLevel("Primary", 1);
        // The one second played before pausing is what the Timer key holds after the replay.
        Play("GamePlay", "wait 1", "GamePlayController Hud pause");
        Assert.NotNull(GameObject.Find("PauseMenu"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Ads: ShowUnityAds", output.ToString());

        Run("GamePlayController pauseButtonsAction replay");
        Assert.Equal(("GamePlay", 1f), (Application.loadedLevelName, Time.timeScale));
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.InRange(PlayerPrefs.GetFloat("Timer"), 1f, 1.1f);

        // Leaving for Main from the pause menu resets GameStatus to NONE and logs a different ad
        // call than the pause itself does.
        Run("GamePlayController Hud pause", "GamePlayController pauseButtonsAction main");
        Assert.Equal(("Main", "NONE"), (Application.loadedLevelName, PlayerPrefs.GetString("GameStatus")));
        Assert.Contains("Ads: RandomAdsShow", output.ToString());
    }
}
