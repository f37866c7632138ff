/*
 * Checks the GameUp results screen that Main shows after a mission: reward texts, the timed XP
 * count-up, collecting, continuing after a loss, the level bonus, the doubled reward, the store
 * and the review prompt. Results come either from a real GamePlay run ended by Kill_all or
 * PlayerDead, or from Finished, which writes a finished mission's keys before Main is started
 * directly. Payouts are checked through the Cash, Gold and Score keys, and several tests also show
 * that a second action pays nothing more.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultsTests : HostTest
{
    /// <summary>
    /// Found by its clone name on each access, so it reads the results object of the current Main
    /// scene.
    /// </summary>
    static GameUp Results => Find<GameUp>("GameUp(Clone)");

    /// <summary>The keys a finished Primary level 1 mission leaves, as a real win or loss does.</summary>
    static void Finished(string status)
    {
        SelectLevel("Primary", 1);
        // The 10 bonus and 20 score set here are the amounts the results screen later pays as
        // bonus cash and score.
        PlayerPrefs.SetString("GameStatus", status);
        PlayerPrefs.SetInt("LevelBonus", 10);
        PlayerPrefs.SetInt("PlayerGameScore", 20);
    }

    [Fact]
    public void WinShowsRewardsCountsXpAndCollectPays()
    {
        SelectLevel("Primary", 1);
        // Three kills give 30 score and 5 bonus each, so 15 bonus cash sits beside the level
        // reward of 100 cash and 10 gold; Collect stays hidden for the first 3.1 seconds.
        Play("GamePlay", "Level1 Kill_all", "wait 3.1");
        Assert.Equal(("100", "10", "15", "30"), (Results.LevelRewardCash.text, Results.LevelRewardGold.text, Results.BonusRewardCash.text, Results.ScoreTxt.text));
        Assert.False(Results.CollectButtton.activeSelf);

        Run("wait 2");
        Assert.Equal(("50/100", 0.5f, 50), (Results.XPNeededTxt.text, Results.xpBar.fillAmount, PlayerPrefs.GetInt("XP")));
        Assert.True(Results.CollectButtton.activeSelf);

        // Collect pays the 100 level cash plus the 15 bonus into Cash, giving 115, removes the
        // screen, deletes the reward and status keys and clears GamePlayController.isOver.
        Run("GameUp(Clone) collectReward");
        Assert.Null(GameObject.Find("GameUp(Clone)"));
        Assert.Equal((115, 10, 30), (PlayerPrefs.GetInt("Cash"), PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetInt("Score")));
        Assert.False(PlayerPrefs.HasKey("CashReward") || PlayerPrefs.HasKey("GameStatus") || GamePlayController.isOver);

        // A reward past the level target, in a scene with no analytics object: XP added, Collect shown.
        Finished("GameUp");
        // Adding 350 XP to the 50 already held carries the player to level 3 with 100 XP left;
        // destroying the analytics object shows the count-up and Collect still work without it.
        PlayerPrefs.SetInt("XpReward", 350);
        Host.Start("Main");
        Object.Destroy(GameObject.Find("GoogleAnalytics"));
        Run("wait 7");
        Assert.Equal((3, 100), (PlayerPrefs.GetInt("PlayerLevel"), PlayerPrefs.GetInt("XP")));
        Assert.True(Results.CollectButtton.activeSelf);
    }

    [Fact]
    public void LossShowsCollectAndContinuePaysBonusAndScore()
    {
        SelectLevel("Primary", 1);
        // Killing Enemy1 and then dying leaves 5 bonus and 10 score, and on a loss Collect is
        // available at once.
        Play("GamePlay", "Enemy1 ApplyDamage 100", "GamePlayController PlayerDead", "wait 0.2");
        Assert.Equal(("5", "10"), (Results.BonusRewardCash.text, Results.ScoreTxt.text));
        Assert.True(Results.CollectButtton.activeSelf);

        // Continue pays only the bonus as cash, no gold, adds the score, restores time scale 1
        // after the death froze it and requests an interstitial ad.
        Run("GameUp(Clone) Continue");
        Assert.Null(GameObject.Find("GameUp(Clone)"));
        Assert.Equal((5, 0, 10, 1f), (PlayerPrefs.GetInt("Cash"), PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetInt("Score"), Time.timeScale));
        Assert.Contains("Ads: ShowInterstitialAd", output.ToString());
    }

    [Theory] // Secondary levels count from 10, Third from 20
    [InlineData("Primary", 1, 1, "Next Bonus on Level 2", 0)]
    [InlineData("Primary", 1, 2, "Collect Your Bonus", 200)]
    [InlineData("Primary", 1, 3, "Next Bonus on Level 5", 0)]
    [InlineData("Secondary", 5, 2, "Collect Your Bonus", 1200)]
    [InlineData("Third", 9, 2, "Collect Your Bonus", 2200)]
    [InlineData("Third", 10, 5, "Collect Your Bonus", 2500)]
    public void LevelBonusIsOfferedAtItsLevel(string series, int bonus, int level, string text, int cash)
    {
        // The paid rows match 100 cash per effective level: Primary 2 gives 200, Secondary 2
        // counts as 12 and gives 1200, and Third 5 counts as 25 and gives 2500.
        SelectLevel(series, level);
        PlayerPrefs.SetString("GameStatus", "GameOver");
        PlayerPrefs.SetInt("Bonus", bonus);
        PlayerPrefs.SetInt("Bonus_Check", 1);
        Play("Main", "wait 0.1");
        Assert.Equal(text, Results.Bonus_Lvl.text);
        Assert.Equal(cash > 0, Results.Bonus_Btn.interactable);

        if (cash == 0) return;
        // Collecting raises the Bonus counter by one and disables the button, so the bonus cannot
        // be paid twice.
        Run("GameUp(Clone) CALL_BONUS");
        Assert.Equal((cash, bonus + 1, false), (PlayerPrefs.GetInt("Cash"), PlayerPrefs.GetInt("Bonus"), Results.Bonus_Btn.interactable));
    }

    [Fact]
    public void DoubleRewardFailsWithoutAnAdAndDoublesWhenCompleted()
    {
        Finished("GameUp");
        // Without a finished ad, the double request fails with a message and changes no reward.
        Play("Main", "wait 2", "GameUp(Clone) doublerewardBtn");
        Assert.Equal("failed! reward can't be doubled.", Results.messageBox.GetComponent<Text>().text);

        // A completed ad doubles every shown reward: cash 100 to 200, gold 10 to 20, bonus 10 to
        // 20 and score 20 to 40.
        Results.doubleReward("completed");
        Assert.Equal("congrats! reward has been doubled.", Results.messageBox.GetComponent<Text>().text);
        Assert.Equal(("200", "20", "20", "40"), (Results.LevelRewardCash.text, Results.LevelRewardGold.text, Results.BonusRewardCash.text, Results.ScoreTxt.text));

        // Further completed or incomplete results do not double again, so Collect pays 200 plus 20
        // bonus as 220 cash, with 20 gold and 40 score.
        Run("GameUp(Clone) doubleReward completed", "GameUp(Clone) doubleReward incomplete", "GameUp(Clone) collectReward");
        Assert.Equal((220, 20, 40), (PlayerPrefs.GetInt("Cash"), PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetInt("Score")));
    }

    [Fact]
    public void StoreFromResultsOpensTheStoreAndPays()
    {
        Finished("GameOver");
        // Opening the store pays the 10 bonus cash and 20 score at once; the Continue that follows
        // adds nothing.
        Play("Main", "wait 0.1", "GameUp(Clone) CALL_INAPP");
        Assert.NotNull(GameObject.Find("GameStore"));
        Assert.Equal((10, 20), (PlayerPrefs.GetInt("Cash"), PlayerPrefs.GetInt("Score")));

        Run("GameUp(Clone) Continue");
        Assert.Equal((10, 20), (PlayerPrefs.GetInt("Cash"), PlayerPrefs.GetInt("Score")));
    }

    [Fact]
    public void ReviewIsAskedOnTheThirdResultsUntilDone()
    {
        Finished("GameOver");
        // With two earlier results counted, the Continue on this one brings up the review popup.
        PlayerPrefs.SetInt("ReviewCount", 2);
        Play("Main", "wait 0.1", "GameUp(Clone) Continue");
        Assert.Equal("REVIEW", Find<PopUp>("PopUp(Clone)").ButtonText.text);

        // The popup button opens the app's store page and records Review as Done; afterwards, a
        // results screen with a count of 5 shows no popup.
        Run("PopUp(Clone) buttonClick");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", output.ToString());
        Assert.Equal("Done", PlayerPrefs.GetString("Review"));

        Finished("GameOver");
        PlayerPrefs.SetInt("ReviewCount", 5);
        Play("Main", "wait 0.1", "GameUp(Clone) Continue");
        Assert.Null(GameObject.Find("PopUp(Clone)"));
    }

    [Fact]
    public void CloseRemovesTheResults()
    {
        Finished("GameOver");
        // Closing the screen this way pays nothing into Cash.
        Play("Main", "wait 0.1", "GameUp(Clone) Destroy_thisObject");
        Assert.Null(GameObject.Find("GameUp(Clone)"));
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
    }
}
