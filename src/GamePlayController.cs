/*
 * Runs one gameplay level. At start it enables the level object for the stored season and series
 * level, and loads the target counts and the time limit from PlayerPrefs. Each frame it counts the
 * time down while the level is started, not paused and not over. Other objects report kills,
 * points and death through getTarget, addScoreBonus and PlayerDead; reaching the target total
 * starts OnGameUp, and death starts OnGameOver. Both write a GameStatus key and spawn a loading
 * object that returns to Main, and GameUp reads that key with the score keys. Pausing works
 * through isPause and Time.timeScale, which the pause-menu buttons set back before loading a
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GoogleAnalyticsV4_Internal;
using UnityEngine.UI;
using System;


public class GamePlayController : MonoBehaviour {
	/// <summary>
	/// Static, so it survives scene loads; it is set true when a round ends and stays true until
	/// GameUp's collectReward or Continue clears it, and while true Update does not count time.
	/// </summary>
	public static bool isOver = false;
	// Declaring references
	public int size;
	public AudioClip click;
	public GameObject pauseMenu;
	public NavMeshAgent agent;
	/// <summary>
	/// These four counts are copied in Start from the GPChiefs, GPRangers, GPCommandors and
	/// GPSoldiers keys; the code shown here only stores them.
	/// </summary>
	public int chiefs;
	public int rangers;
	public int commandors;
	public int soldiers;
	public int LevelNo;
	/// <summary>
	/// Remaining time in seconds, loaded from GPTime in Start and reduced by Time.deltaTime in
	/// Update.
	/// </summary>
	public float time;
	public GoogleAnalyticsV4 googleAnalytics;
	public AudioSource Musics;
	public GameObject PopObj;

	public GameObject[] Levels;

	public GameObject ObjectivePanel;

	private bool isGameStarted = false;
	/// <summary>
	/// Kills needed to win; read from the key GP plus the GPTarget value, so a GPTarget of Soldiers
	/// reads GPSoldiers.
	/// </summary>
	public int total_target ;
	private bool isLoading = false;
	public GameObject LoadingObj;
	public GameObject ControllerObj;
	public Image blacky;
	/// <summary>
	/// Last chosen end action: replay or main from pauseButtonsAction, or gameover or gameup from
	/// showLoadingBar; the paused path of showLoadingBar reads it, so it must be set before that
	/// path runs.
	/// </summary>
	private string action;

	private void EnableLevel()
	{
		print("'***********************************************'");
		// LevelNo is zero-based, so Levels must hold one object per level in order; Awake sets
		// LevelNo before Start calls this.
		Levels[LevelNo].SetActive(true);
	}

	void Awake()
	{
		// Only a default case exists, so this body runs whatever GPSeason holds.
		switch(PlayerPrefs.GetString("GPSeason"))
		{
		default:
			// The stored level number is one-based, so level 3 selects Levels[2].
			LevelNo = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason")+PlayerPrefs.GetString("GPSeries")+"_Level")-1;
			// Fades blacky to fully transparent almost at once, ignoring the time scale.
			blacky.CrossFadeAlpha(0f,0.01f,true);
			// The Hint key is written at once, so only the first run shows this popup.
			if(!PlayerPrefs.HasKey("Hint"))
			{
				PlayerPrefs.SetString("Hint","NotDone");
				GameObject obj1 = Instantiate(PopObj) as GameObject;
				obj1.name = "Hint";
				obj1.GetComponent<PopUp>().setPopUp("Sensitivity Option","*You can change the Aiming Sensitivity in Pause Menu","OK","sens");
				obj1.gameObject.transform.SetParent(CanvasObj.gameObject.transform,false);
				// isPause keeps Update from counting time while the popup is up; SensitivityOption
				// then freezes the game after the popup has appeared.
				isPause = true;
				StartCoroutine(SensitivityOption());
			}
			break;
		}

	}


	// Declaring all variables
	public GameObject CanvasObj;
	public bool isPause = false;
	/// <summary>
	/// Clearing isGameStarted first stops the countdown before OnGameOver runs.
	/// </summary>
	public void PlayerDead()
	{
		isGameStarted = false;
		StartCoroutine(OnGameOver());
	}
	public void Start () {
		googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();
		if(googleAnalytics!=null)
		{
			googleAnalytics.LogScreen("Game Play Screen");
			googleAnalytics.LogEvent(new EventHitBuilder()
				.SetEventCategory("Game Play  " + PlayerPrefs.GetString("GPSeries") + " Level " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason")+PlayerPrefs.GetString("GPSeries")+"_Level").ToString())
				.SetEventAction("Playing")
				);
		}
		print("==========================================");
		print("Mission "+PlayerPrefs.GetString("GPSeason"));
		print("Series "+PlayerPrefs.GetString("GPSeries"));
		print("Level "+PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason")+PlayerPrefs.GetString("GPSeries")+"_Level"));
		print("Level Completed "+PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason")+PlayerPrefs.GetString("GPSeries")+"_LevelComp"));
		print("Chiefs "+PlayerPrefs.GetInt("GPChiefs"));
		print("Commandors "+PlayerPrefs.GetInt("GPCommandors"));
		print("Rangers "+PlayerPrefs.GetInt("GPRangers"));
		print("Soldiers "+PlayerPrefs.GetInt("GPSoldiers"));
		print("Main Target "+PlayerPrefs.GetString("GPTarget"));
		print("==========================================");

		EnableLevel();
		chiefs = PlayerPrefs.GetInt("GPChiefs");
		soldiers = PlayerPrefs.GetInt("GPSoldiers");
		rangers = PlayerPrefs.GetInt("GPRangers");
		commandors = PlayerPrefs.GetInt("GPCommandors");
		total_target = PlayerPrefs.GetInt("GP"+PlayerPrefs.GetString("GPTarget"));
		// Clears any bonus left from an earlier round, so the result screen starts this round from
		// zero.
		PlayerPrefs.SetInt("LevelBonus",0);
		time = PlayerPrefs.GetFloat("GPTime");
		// From here on, Update counts the time down.
		isGameStarted = true;
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so the one-second delay passes before timeScale is set to
	/// 0; the game stays frozen until something sets timeScale back.
	/// </summary>
	IEnumerator SensitivityOption()
	{
		yield return new WaitForSeconds(1f);
		Time.timeScale = 0;
	}
	// Update is called once per frame
	int targetKilled = 0;
	bool isTimeUp = false;
	int targetKilledShotgun = 0;
	int myScore = 0;
	int myBonus = 0;
	void Update () {
		if(isPause){
			return;
		}
		if(isGameStarted)
		{
			if(!isOver)
			{
				// Example: time 125.4 gives minutes 2 and seconds 5, and hours stays 0 until time
				// reaches 3600.
				time -= Time.deltaTime;
				int minutes = Mathf.FloorToInt(time / 60f);
				int hours = Mathf.FloorToInt(minutes / 60f);
				int seconds = Mathf.FloorToInt(time - minutes * 60);
			}

		}
	}
	public void getCountForAnimal()
	{
	}
	public void getHitPoint(string name)
	{
		StartCoroutine(delayed());
	}
	IEnumerator delayed()
	{
		yield return new WaitForSeconds(2f);
	}
	public void getTarget(int count)
	{
		targetKilled += count;
		// The win starts once, on the kill that reaches the target.
		if (targetKilled == total_target)
			StartCoroutine(OnGameUp());
	}
	public void getTargetKilledShotgun(int kills)
	{
		targetKilledShotgun += kills;
	}
	/// <summary>
	/// Both totals only grow, and each call writes them to PlayerPrefs; GameUp reads
	/// PlayerGameScore and LevelBonus to show them and to pay them out.
	/// </summary>
	public void addScoreBonus(int score,int bonus){
		myScore += score;
		myBonus += bonus;
		print (myScore + "*************" + myBonus);
		PlayerPrefs.SetInt ("PlayerGameScore", myScore);
		PlayerPrefs.SetInt("LevelBonus",myBonus);

	}

	/// <summary>
	/// GameStatus tells GameUp to show the loss layout. Time is frozen only after showLoadingBar
	/// has created the loading object.
	/// </summary>
	public IEnumerator OnGameOver(){
		PlayerPrefs.SetString ("GameStatus", "GameOver");
				// Player Lose
				isOver = true;
				if (PlayerPrefs.GetString ("GPSeries").Equals ("Daily")) {
					GameConstants.setDailyMission ("NotDone");
						}
				yield return new WaitForSeconds(0.1f);
				showLoadingBar ("gameover");
				Time.timeScale = 0;
	}

	/// <summary>
	/// The one-second wait delays the win after the last kill; isOver then stops the timer, and
	/// GameStatus tells GameUp to show the win layout.
	/// </summary>
	public IEnumerator OnGameUp(){
		yield return new WaitForSeconds(1f);

		isOver = true;
		PlayerPrefs.SetString ("GameStatus", "GameUp");
		// Player Won
		isGameStarted = false;
		if (PlayerPrefs.GetString ("GPSeries").Equals ("Daily")) {
			GameConstants.setDailyMission ("Done");
			PlayerPrefs.SetString ("DailyMissionTime", DateTime.Now.ToBinary ().ToString ());
			PlayerPrefs.SetFloat ("DailyMissionRemainingTime", 86400);
			// The next level unlocks only when LevelComp is exactly one above Level: Level 4 with
			// LevelComp 5 makes LevelComp 6, while replaying Level 2 with LevelComp 5 changes
			// nothing.
			if (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") < 10) {
				if (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp") - PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") == 1) {
					PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp", PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp") + 1);
				}
			}
			else{
				// At level 10 or above, Daily progress is set to LevelComp 2.
				PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp",2);
			}
		} else 	if (PlayerPrefs.GetString ("GPSeries").Equals ("Support")) {
			// Support uses the same unlock rule as Daily, after GameConstants.setGameContracts
			// runs.
			GameConstants.setGameContracts();
			if (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") < 10) {
				if (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp") - PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") == 1) {
					PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp", PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp") + 1);
				}
			}
			else{
				PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp",2);
			}
		}
		else if(PlayerPrefs.GetString ("GPSeries").Equals ("Primary")||PlayerPrefs.GetString ("GPSeries").Equals ("Secondary")||PlayerPrefs.GetString ("GPSeries").Equals ("Third")){
			if (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") < 10) {
				if (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp") - PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") == 1) {
					PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp", PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp") + 1);
				}
			}
		}
		// Two more seconds pass before the loading object is made; this path does not freeze time.
		yield return new WaitForSeconds(2);
		showLoadingBar ("gameup");

	}

	public void showLoadingBar(string gameStatus){
		// The paused path depends on action; an action other than replay or main creates the
		// loader without giving it a scene name.
		if (gameStatus.Equals ("paused")) {
			GameObject obj = Instantiate (LoadingObj) as GameObject;
			obj.name = "Loading...";
			if (action.Equals ("replay")) {
				// Timer grows by the seconds spent since this scene loaded.
				PlayerPrefs.SetFloat ("Timer",PlayerPrefs.GetFloat("Timer")+ Time.timeSinceLevelLoad);
				obj.GetComponent<Loading> ().levelName (Application.loadedLevelName);
			} else if (action.Equals ("main")) {
				PlayerPrefs.SetFloat ("Timer",PlayerPrefs.GetFloat("Timer")+ Time.timeSinceLevelLoad);
				obj.GetComponent<Loading> ().levelName ("Main");
				// Leaving to Main from the pause menu sets GameStatus to NONE, so neither result
				// branch in GameUp's Start runs.
				PlayerPrefs.SetString ("GameStatus", "NONE");
			}
			obj.gameObject.transform.SetParent (CanvasObj.transform, false);
		} else if (gameStatus.Equals ("gameover")||gameStatus.Equals("gameup"))
		{
			// A finished round always loads Main, win or loss.
			action = gameStatus;
			GameObject obj = Instantiate (LoadingObj) as GameObject;
			obj.name = "Loading...";
			PlayerPrefs.SetFloat ("Timer",PlayerPrefs.GetFloat("Timer")+ Time.timeSinceLevelLoad);
			obj.GetComponent<Loading> ().levelName ("Main");
			obj.gameObject.transform.SetParent (CanvasObj.transform, false);
		}
	}
	/// <summary>
	/// Both actions set timeScale back to 1, undoing the 0 that Hud set, after the loader is
	/// created; any other type only plays the click.
	/// </summary>
	public void pauseButtonsAction(string type){
		if (PlayerPrefs.GetString ("Sounds").Equals ("True")) {
			GetComponent<AudioSource> ().PlayOneShot (click);
		}
		if (type.Equals ("replay")) {
			action = type;
			showLoadingBar ("paused");
			Time.timeScale = 1;
		} else if (type.Equals ("main")) {
			action = type;
			AllAds.Instance.RandomAdsShow();
			showLoadingBar ("paused");
			Time.timeScale = 1;
		}
	}

	public void setPauseStatus(bool status)
	{
		isPause = status;
	}
	public bool getPauseStatus()
	{
		return isPause;
	}
	/// <summary>
	/// Only the pause name does anything: it stops Update through isPause and stops scaled time
	/// with timeScale 0 before opening the pause menu under CanvasObj.
	/// </summary>
	public void Hud(string name){
		if (name.Equals ("pause")) {
			if (PlayerPrefs.GetString ("Sounds").Equals ("True")) {
				GetComponent<AudioSource> ().PlayOneShot (click);
			}

			isPause = true;
			Time.timeScale = 0;
			GameObject obj = Instantiate (pauseMenu)as GameObject;
			obj.transform.SetParent (CanvasObj.transform, false);
			obj.name = "PauseMenu";
			AllAds.Instance.ShowUnityAds ();
		}
	}
}
