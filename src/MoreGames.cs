/*
 * Opens a fixed store listing page when ClickedMoreGames is invoked.
 */
using UnityEngine;

public class MoreGames : MonoBehaviour {

	const string URL = "https://play.google.com/store/apps/developer?id=Example+Studio";

	public void ClickedMoreGames(){

		Application.OpenURL (URL);

	}

}
