/*
 * Popup that shows a track validation message and, from that message, decides which track part to
 * add.
 */
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;

public class TownBuilder_UI_TrackValidator : MonoBehaviour
{
	public Text text;
	public string currentMsg;

	public void SetMessage(string message)
	{
		currentMsg = message;
		text.text = currentMsg;
		gameObject.SetActive(true);
	}

	public void Close()
	{
		UIManager.HideUiElement("TrackValidator", "TownBuilder");
		currentMsg = string.Empty;

	}

	public void AddTrackPart()
	{
		// "hole" is checked first, so a message containing both words goes to AddHole.
		if (currentMsg.Contains("hole"))
		{
			AddHole();
		}
		else if (currentMsg.Contains("start"))
		{
			AddStartTrack();

		}
	}

	void AddHole()
	{
		Debug.Log("Hole");
	}

	void AddStartTrack()
	{
		Debug.Log("Start");
	}
}
