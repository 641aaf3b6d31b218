using UnityEngine;

//Only call this when we want to change the state of the game...Not for transitions in UI like popups!

public static class GameManager {

	public delegate void EnterState(string stateID);
	public static event EnterState onEnterState;
	public static void enterState(string stateID)
	{
		// The null check skips the call when there are no subscribers.
		if(GameManager.onEnterState != null)
		{
			GameManager.onEnterState(stateID);
		}
	}

    public delegate void OnNextScene();
    public static event OnNextScene onNextScene;
    public static void nextScene()
    {
        // Does nothing when no one is subscribed.
        if (GameManager.onNextScene != null)
            GameManager.onNextScene();
    }
}
