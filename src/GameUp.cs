/*
 * Runs the end-of-round result screen. Start first finds the next bonus level from the Bonus and
 * Bonus_Check keys and the stored level. It then uses GameStatus to fill the reward labels from
 * keys written during play: a win starts the XP bar, a loss shows the collect button. Update
 * animates the XP bar until it reaches the earned XP or the next level's target, then shows the
 * collect button. collectReward and Continue pay into GameController and call reset, which deletes
 * the round's keys, may show a review popup and destroys this object.
 */
using UnityEngine;
using GoogleAnalyticsV4_Internal;
using UnityEngine.UI;
public class GameUp : MonoBehaviour {
	public GameController GameC;
	public Text LevelRewardCash;
	public Text LevelRewardGold;
	public Text BonusRewardCash;
	public Text XPReward;
	public Text XPNeededTxt;
	public Text LvLTxt;
	public Text ScoreTxt;
	public Text Bonus_Lvl;
	public Text HS_Text;
	public int cashreward;
	public int goldreward;
	public int bonus;
	public int xp;
	public int score;
	public int Bonus_Amount;
	string series;
	public Image xpBar;
	public GameObject CollectButtton;
	public ParticleSystem  LvLParticles;
	public int xpBoost;
	public int targetXp;
	private bool isBoost;
	public Button Bonus_Btn;
	int B_L;
	/// <summary>
	/// Bonus levels in order; the Bonus key is a one-based index into this array, so Bonus 3 points
	/// at level 7, and each bonus pays its level times 100.
	/// </summary>
	int[] Level_Bonus = {2,5,7,9,12,15,17,19,22,25};
	int Bonus_No = 1;
	int counter = 1;

	/// <summary>
	/// Every branch of the three series cases sets this, so for those series the bonus loop runs
	/// once; for any other series it stays false.
	/// </summary>
	bool Exit = false;
	private GoogleAnalyticsV4 googleAnalytics;
	public GameObject messageBox;
	void OnEnable()
	{
		// Particles stay off until Update sees the XP bar reach the next level's target.
		if(LvLParticles!=null)
			LvLParticles.Stop(true);
	}
	void Start () {
		// Seeds the review and bonus keys the first time this screen runs.
		if (!PlayerPrefs.HasKey ("Review")) {
			PlayerPrefs.SetString ("Review", "NotDone");
		}
		if (!PlayerPrefs.HasKey ("ReviewCount")) {
			PlayerPrefs.SetInt ("ReviewCount", 0);
		}
		GameC = FindObjectOfType<GameController>();
		if (!PlayerPrefs.HasKey ("Bonus")) {
			PlayerPrefs.SetInt ("Bonus", 1);
		}
		if (!PlayerPrefs.HasKey ("Bonus_Check")) {
			PlayerPrefs.SetInt ("Bonus_Check", 0);
		}
		// The loop starts at the stored Bonus index. Bonus_Amount is set on each pass before the
		// Exit test, so it holds the value for the index where the loop stopped. For other series
		// no case matches, and with Bonus at most 10 the loop runs to index 10, so Bonus_Amount
		// ends at 25 * 100 = 2500.
		for (int  B_L = PlayerPrefs.GetInt("Bonus");B_L <= Level_Bonus.Length;B_L++) {
			switch (PlayerPrefs.GetString ("GPSeries"))
			{
					case "Primary" :
					{
						// Primary compares its level directly: at level 4 with Bonus 2, the bonus
						// level 5 is still ahead, so the label shows level 5 and Bonus_Check is
						// set to 1.
						if (Level_Bonus[B_L-1] > PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level")) {
						Bonus_Lvl.text = "Next Bonus on Level "+Level_Bonus[PlayerPrefs.GetInt("Bonus")-1];
						PlayerPrefs.SetInt ("Bonus_Check", 1);
						Exit = true;
						} 
						else if (Level_Bonus [B_L-1] == PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") &&
								 PlayerPrefs.GetInt ("Bonus_Check") == 1) {
							// Reached when the level equals the bonus level and Bonus_Check is 1.
							// Clearing Bonus_Check sends a later visit to this screen to the else
							// branch instead.
							Bonus_Btn.interactable = true;
							Bonus_Lvl.text = "Collect Your Bonus";
							PlayerPrefs.SetInt ("Bonus_Check", 0);
						Exit = true;
						}
						else {
							// Here the level is past the bonus level, so "Bonus" moves on by one.
							// Level_Bonus["Bonus"] is read before that; only a Third level passes
							// the last bonus level, where "Bonus" is 10.
							Bonus_Lvl.text = "Next Bonus on Level "+Level_Bonus[PlayerPrefs.GetInt("Bonus")];
							// This branch also runs when the level equals the bonus level but
							// Bonus_Check is 0; the index then moves on with no payment here.
							PlayerPrefs.SetInt ("Bonus", PlayerPrefs.GetInt ("Bonus") + 1);
							PlayerPrefs.SetInt ("Bonus_Check", 1);
						Exit = true;
						}
						break;
					}
				case "Secondary":  
					{
						// Secondary counts 10 levels on top of its own: Secondary level 2 is
						// compared as 12, the fifth bonus level.
						if (Level_Bonus[B_L-1] > 10 + PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level")) {
						Bonus_Lvl.text = "Next Bonus on Level "+Level_Bonus[PlayerPrefs.GetInt("Bonus")-1];
						PlayerPrefs.SetInt ("Bonus_Check", 1);
						Exit = true;
						} 
						else if (Level_Bonus [B_L-1] == 10 + PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") && 
								 PlayerPrefs.GetInt ("Bonus_Check") == 1) {
							Bonus_Btn.interactable = true;
							PlayerPrefs.SetInt ("Bonus_Check", 0);
							Bonus_Lvl.text = "Collect Your Bonus";
						Exit = true;
						}
						else {
							Bonus_Lvl.text = "Next Bonus on Level "+Level_Bonus[PlayerPrefs.GetInt("Bonus")];
							PlayerPrefs.SetInt ("Bonus", PlayerPrefs.GetInt ("Bonus") + 1);
							PlayerPrefs.SetInt ("Bonus_Check", 1);
						Exit = true;
						}
						break;
					}
				case "Third": 
					{
						print(PlayerPrefs.GetString("GPSeries"));
						// Third adds 20, so Third level 5 is compared as 25, the last bonus level.
						if (Level_Bonus[B_L-1] > 20 + PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level")) {
						Bonus_Lvl.text = "Next Bonus on Level "+Level_Bonus[PlayerPrefs.GetInt("Bonus")-1];
						PlayerPrefs.SetInt ("Bonus_Check", 1);
			
						Exit = true;
						} 
						else if (Level_Bonus [B_L-1] == 20 + PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") && 
								 PlayerPrefs.GetInt ("Bonus_Check") == 1) {
							Bonus_Btn.interactable = true;
							PlayerPrefs.SetInt ("Bonus_Check", 0);
							Bonus_Lvl.text = "Collect Your Bonus";

							Exit = true;
						}
						else {
							// Past the last bonus level (25) there is no next one to show.
							if (PlayerPrefs.GetInt("Bonus") < Level_Bonus.Length)
								Bonus_Lvl.text = "Next Bonus on Level "+Level_Bonus[PlayerPrefs.GetInt("Bonus")];
							PlayerPrefs.SetInt ("Bonus", PlayerPrefs.GetInt ("Bonus") + 1);
							PlayerPrefs.SetInt ("Bonus_Check", 1);
			
							Exit = true;
						}
						break;
					}
				
		}
			// Example: Bonus 2 at Primary level 5 gives 5 * 100 = 500, which CALL_BONUS pays.
			Bonus_Amount = Level_Bonus[B_L-1]*100;
			if (Exit) {
				break;
			}
		}
		googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();
		// GameStatus, set by GamePlayController, picks the layout; any other value leaves the
		// labels as they are.
		if(PlayerPrefs.GetString("GameStatus").Equals("GameUp"))
		{
			LevelRewardCash.text = ""+PlayerPrefs.GetInt("CashReward");
			LevelRewardGold.text = ""+PlayerPrefs.GetInt("GoldReward");
			BonusRewardCash.text = ""+PlayerPrefs.GetInt("LevelBonus");
			ScoreTxt.text = ""+PlayerPrefs.GetInt("PlayerGameScore");
			if(googleAnalytics!=null)
				googleAnalytics.LogEvent(new EventHitBuilder()
					.SetEventCategory("Game Completed  " + PlayerPrefs.GetString("GPSeries") + " Level " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason")+PlayerPrefs.GetString("GPSeries")+"_Level").ToString())
					.SetEventAction("Completed")
					);
			// UpdateXP runs before GameC.nextTargetXp is read for the label below.
			GameC.UpdateXP(PlayerPrefs.GetInt("XpReward"));
			// isBoost starts the bar animation in Update, which counts xpBoost up toward targetXp;
			// the collect button stays hidden until the animation ends.
			isBoost = true;
			targetXp = PlayerPrefs.GetInt("XpReward");
			XPNeededTxt.text = PlayerPrefs.GetInt("XpReward")+"/"+GameC.nextTargetXp;
			CollectButtton.SetActive(false);
			print (UIManager.Instance.HS);
	    	HS_Text.text = PlayerPrefs.GetInt("HeadShots")+"";
		}
		else if(PlayerPrefs.GetString("GameStatus").Equals("GameOver"))
		{
			BonusRewardCash.text = ""+PlayerPrefs.GetInt("LevelBonus");
			ScoreTxt.text = ""+PlayerPrefs.GetInt("PlayerGameScore");
			// A loss has no XP animation, so the button shows at once.
			CollectButtton.SetActive(true);
			if(googleAnalytics!=null)
				googleAnalytics.LogEvent(new EventHitBuilder()
					.SetEventCategory("Game Over  " + PlayerPrefs.GetString("GPSeries") + " Level " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason")+PlayerPrefs.GetString("GPSeries")+"_Level").ToString())
					.SetEventAction("Failed")
					);
		}
		// Counts each result screen; reset shows the review popup once this is above 2 and Review
		// is still NotDone.
		PlayerPrefs.SetInt ("ReviewCount", PlayerPrefs.GetInt("ReviewCount")+1);
	}
	float timer;
	void Update () {
		if(isBoost)
		{
			// timer is never reset, so once 0.5 seconds have passed, xpBoost grows by one every
			// frame.
			timer +=Time.deltaTime;
			if (timer >= 0.5f) {
				xpBoost += 1;
				// Example: with nextTargetXp 100, xpBoost 30 fills the bar to 0.3.
				xpBar.fillAmount = xpBoost * 1f / GameC.nextTargetXp;
				XPReward.text = "LvL " + GameC.currentLvl;
				XPNeededTxt.text = xpBoost + "/" + GameC.nextTargetXp;
				// Reaching the next level's target fills the bar and plays the particles; the
				// earned-XP test below can still clamp xpBoost in the same frame.
				if (xpBoost >= GameC.nextTargetXp) {
					xpBar.fillAmount = 1;
					isBoost = false;
					LvLParticles.Play (true);
					XPReward.text = "LvL " + GameC.currentLvl;
					CollectButtton.SetActive (true);
				}
				if (xpBoost >= targetXp) {
					xpBoost = targetXp;
					isBoost = false;
					CollectButtton.SetActive (true);

				}
			}
		}
	}
	/// <summary>
	/// Pays the stored rewards: with counter 2, CashReward 200 and LevelBonus 50 give 500 cash.
	/// Clearing isOver lets the next level's timer run.
	/// </summary>
	public void collectReward()
	{
		// counter is 1, or 2 after a doubled-reward ad.
		GameC.UpdateCash((PlayerPrefs.GetInt("CashReward")+PlayerPrefs.GetInt("LevelBonus"))*counter);
		GameC.UpdateGold(PlayerPrefs.GetInt("GoldReward")*counter);
		GameC.UpdateScore(PlayerPrefs.GetInt("PlayerGameScore")*counter);
		GamePlayController.isOver = false;
		reset();
	}

	/// <summary>
	/// msg is the result of the reward ad. The message box shows for any msg, and only completed
	/// changes the payout, by setting counter to 2 and redrawing the labels with the doubled
	/// values.
	/// </summary>
	public void doubleReward(string msg)
	{
		messageBox.SetActive(true);
		if(msg.Equals("failed")){
			messageBox.GetComponent<MessageBoxZalrotro>().UpdateMessage("failed! reward can't be doubled.");
		}
		else if(msg.Equals("completed"))
		{
			messageBox.GetComponent<MessageBoxZalrotro>().UpdateMessage("congrats! reward has been doubled.");
			counter = 2;
			LevelRewardCash.text = ""+PlayerPrefs.GetInt("CashReward")*counter;
			LevelRewardGold.text = ""+PlayerPrefs.GetInt("GoldReward")*counter;
			BonusRewardCash.text = ""+PlayerPrefs.GetInt("LevelBonus")*counter;
			ScoreTxt.text = ""+PlayerPrefs.GetInt("PlayerGameScore")*counter;
		}
		else if(msg.Equals("incomplete"))
		{
			messageBox.GetComponent<MessageBoxZalrotro>().UpdateMessage("Interupted! reward can't be doubled");
		}
	}
	public void doublerewardBtn()
	{
		AllAds.Instance.doubleYourRewardZenleVo();
	}

	/// <summary>
	/// Pays only LevelBonus and score, without CashReward, GoldReward or counter, and sets
	/// timeScale back to 1, which OnGameOver sets to 0.
	/// </summary>
	public void Continue()
	{
		GameC.UpdateCash(PlayerPrefs.GetInt("LevelBonus"));
		GameC.UpdateScore(PlayerPrefs.GetInt("PlayerGameScore"));
		Time.timeScale = 1f;
		AllAds.Instance.ShowInterstitialAd();
		GamePlayController.isOver = false;
		reset();
	}
	/// <summary>
	/// UpdateRecords is broadcast before the round's keys are deleted, so receivers can still read
	/// them; after deletion those keys read as 0 on the next result screen.
	/// </summary>
	void reset()
	{
		AllAds.Instance.RandomAdsShow();
		updateAchAndTasks();
		PlayerPrefs.DeleteKey("CashReward");
		PlayerPrefs.DeleteKey("GoldReward");
		PlayerPrefs.DeleteKey("LevelBonus");
		PlayerPrefs.DeleteKey("GameStatus");
		PlayerPrefs.DeleteKey("XpReward");
		PlayerPrefs.DeleteKey("PlayerGameScore");
		// ReviewCount is raised in Start, so the third result screen brings it to 3 and shows the
		// popup under GameController; the count then starts over at 0.
		if (PlayerPrefs.GetString ("Review") == "NotDone" && PlayerPrefs.GetInt ("ReviewCount") > 2) {
			GameObject obj = Instantiate (GameC.popup) as GameObject;

			obj.GetComponent<PopUp> ().setPopUp ("Do you like the game?", "Please take a minute of your time to Review our game on the Google Playstore!", "REVIEW", "review");
			obj.gameObject.transform.SetParent (GameC.gameObject.transform, false);
			PlayerPrefs.SetInt ("ReviewCount", 0);
		}
		Destroy(gameObject);
	}
	 void updateAchAndTasks()
	{
		// RequireReceiver makes Unity log an error when no component under GameController handles
		// UpdateRecords.
		GameC.gameObject.BroadcastMessage("UpdateRecords",SendMessageOptions.RequireReceiver);
	}

	public void Destroy_thisObject()
	{
		Destroy(gameObject);
	}
	/// <summary>
	/// Opens the store through ButtonClickActions and pays bonus and score at once; it does not
	/// call reset, so this screen stays open.
	/// </summary>
	public void CALL_INAPP()
	{
		FindObjectOfType<ButtonClickActions>().actionOfButton ("store");
		GameC.UpdateCash(PlayerPrefs.GetInt("LevelBonus"));
		GameC.UpdateScore (PlayerPrefs.GetInt ("PlayerGameScore"));
		// Paid once: Collect or Continue must not pay them again.
		PlayerPrefs.DeleteKey("LevelBonus");
		PlayerPrefs.DeleteKey("PlayerGameScore");
	}
	/// <summary>
	/// Pays the Bonus_Amount set in Start, moves Bonus to the next index and sets Bonus_Check to 1,
	/// so the next result screen aims at the following bonus level; disabling the button allows one
	/// payment per screen.
	/// </summary>
	public void CALL_BONUS()
	{
		GameC.UpdateCash(Bonus_Amount);
		Bonus_Lvl.text = "Bonus Collected..";
		PlayerPrefs.SetInt ("Bonus", PlayerPrefs.GetInt ("Bonus") + 1);
		PlayerPrefs.SetInt ("Bonus_Check",1);
		Bonus_Btn.interactable = false;
	}

}
