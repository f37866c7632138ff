using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Main menu controller on the menu canvas: shows one menu and one task tab at a time, keeps the
/// player's cash, gold, XP, level, energy and score in PlayerPrefs, and shows the results screen
/// when the player comes back from a mission.
/// </summary>
public class GameController : MonoBehaviour {
	public GameObject popup;
	public GameObject results;
	public GameObject[] Menus;
	public GameObject[] TaskTabs;
	public int currentLvl;
	public int nextTargetXp;
	// The menus opened since the main menu, the current one on top.
	Stack<string> opened = new Stack<string>();

	void Awake()
	{
		currentLvl = PlayerPrefs.GetInt("PlayerLevel", 1);
		nextTargetXp = currentLvl * 100;
		opened.Push("MainMenu");
	}
	void Start () {
		if (PlayerPrefs.GetString("GameStatus").Equals("GameUp") || PlayerPrefs.GetString("GameStatus").Equals("GameOver"))
		{
			GameObject obj = Instantiate(results) as GameObject;
			obj.transform.SetParent(transform, false);
		}
	}
	void Show(GameObject[] panels, string name)
	{
		foreach (GameObject panel in panels)
			panel.SetActive(panel.name == name);
	}
	public void OpenMenu(string name)
	{
		if (name == "MainMenu")
			opened.Clear();
		opened.Push(name);
		Show(Menus, name);
	}
	public void OpenTask(string name)
	{
		Show(TaskTabs, name);
	}
	/// <summary>
	/// Goes back to the menu opened before the current one; on the main menu it stays there.
	/// </summary>
	public void Back()
	{
		if (opened.Count > 1)
			opened.Pop();
		Show(Menus, opened.Peek());
	}
	public void UpdateCash(int amount) { Add("Cash", amount); }
	public void UpdateGold(int amount) { Add("Gold", amount); }
	public void UpdateEnergy(int amount) { Add("Energy", amount); }
	public void UpdateScore(int amount) { Add("Score", amount); }
	/// <summary>
	/// Each level needs currentLvl × 100 XP; the XP left over counts towards the next level.
	/// </summary>
	public void UpdateXP(int amount)
	{
		int xp = PlayerPrefs.GetInt("XP") + amount;
		while (xp >= nextTargetXp)
		{
			xp -= nextTargetXp;
			currentLvl++;
			nextTargetXp = currentLvl * 100;
		}
		PlayerPrefs.SetInt("XP", xp);
		PlayerPrefs.SetInt("PlayerLevel", currentLvl);
	}
	void Add(string key, int amount)
	{
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + amount);
	}
}
