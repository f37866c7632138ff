using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A popup with a title, a message and one button; what the button does depends on the type the
/// popup was set up with. The button closes the popup.
/// </summary>
public class PopUp : MonoBehaviour {
	public Text Title;
	public Text Message;
	public Text ButtonText;
	string type;

	public void setPopUp(string title, string message, string buttonText, string popUpType)
	{
		Title.text = title;
		Message.text = message;
		ButtonText.text = buttonText;
		type = popUpType;
	}
	public void buttonClick()
	{
		if (type == "sens")
		{
			// The first-run hint held the mission paused with time frozen.
			FindObjectOfType<GamePlayController>().setPauseStatus(false);
			Time.timeScale = 1;
		}
		else if (type == "review")
		{
			FindObjectOfType<ButtonClickActions>().actionOfButton("rateus");
			PlayerPrefs.SetString("Review", "Done");
		}
		else if (type == "RewardedVideo")
		{
			AllAds.Instance.ShowUnityAds();
		}
		Destroy(gameObject);
	}
}
