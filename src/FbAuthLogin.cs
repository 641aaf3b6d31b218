/*
 * Login screen that mirrors FirebaseAuthHandler status updates. On press it shows a waiting
 * message and calls Login with the email and password fields and a null third argument.
 */
using Firebase.Auth;
using UnityEngine;

public class FbAuthLogin : FirebaseAuthView
{

    // Start is called before the first frame update
    void Start()
    {
        FirebaseAuthHandler.Instance.OnUpdateStatus += UpdateStatus;
    }

    private void UpdateStatus(string status)
    {
        StatusText.text = status;
    }

    public void LoginButtonPressed()
    {
        StatusText.text = "Logging in.....";
        FirebaseAuthHandler.Instance.Login(EmailAddress.text, Password.text, null);
    }
}
