using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The results screen's message box: shows one message in its Text.
/// </summary>
public class MessageBoxZalrotro : MonoBehaviour {
	public void UpdateMessage(string message)
	{
		GetComponent<Text>().text = message;
	}
}
