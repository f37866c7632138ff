using UnityEngine;

/// <summary>
/// Holds the head-shot count (HS) that the results screen reads through Instance.
/// </summary>
public class UIManager : MonoBehaviour {
	public static UIManager Instance;
	public int HS;

	void Awake()
	{
		Instance = this;
	}
}
