/*
 * Sign-up screen that copies FirebaseAuthHandler status messages into StatusText. On button press
 * it passes the nickname, email and password fields to the handler to create an account.
 */
using Firebase.Auth;
using UnityEngine;
using UnityEngine.UI;

public class FbAuthCreation : FirebaseAuthView
{
    public InputField Nickname;
    // Start is called before the first frame update
    void Start()
    {
        FirebaseAuthHandler.Instance.OnUpdateStatus += UpdateStatus;
    }

    private void UpdateStatus(string status)
    {
        StatusText.text = status;
    }

    public void CreateNewUserButtonPressed()
    {
      
        FirebaseAuthHandler.Instance.CreateNewUserButtonPressed(Nickname.text, EmailAddress.text, Password.text);
    }
}
