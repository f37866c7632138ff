using UnityEngine;

/// <summary>
/// The loading screen. Time may be frozen right after levelName is called, so nothing here waits
/// on scaled time.
/// </summary>
public class Loading : MonoBehaviour {
	public void levelName(string name)
	{
		Application.LoadLevel(name);
	}
}
