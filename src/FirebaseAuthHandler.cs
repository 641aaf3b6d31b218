/*
 * Wraps Firebase sign-up, email login and Google sign-in. Each call continues on the auth task and
 * passes it to Succeeded, which reports a status string through OnUpdateStatus and returns whether
 * the task finished cleanly. On success a new account's id and nickname are pushed as auth info,
 * and a login runs its onDone callback. AuthId gives the signed-in user's id, or an empty string
 * when nobody is signed in.
 */
using System;
using System.Threading.Tasks;
using Firebase.Auth;
using UnityEngine;

public class FirebaseAuthHandler : Singleton<FirebaseAuthHandler>
{
    public Action<string> OnUpdateStatus;

    public string AuthId
    {
        get
        {
            FirebaseUser user = FirebaseAuth.DefaultInstance.CurrentUser;
            return user != null ? user.UserId : string.Empty;
        }
    }

    public void CreateNewUserButtonPressed(string nickname, string email, string password)
    {
        FirebaseAuth.DefaultInstance.CreateUserWithEmailAndPasswordAsync(email, password).ContinueWith(task =>
        {
            if (Succeeded(task, "Account created for " + email))
            {
                SaveAndLoadHandler.Instance.miniGolfRepo.PushAuthInfo(new AuthData(task.Result.UserId, nickname));
            }
        });
    }

    public void Login(string email, string password, Action onDone)
    {
        FirebaseAuth.DefaultInstance.SignInWithEmailAndPasswordAsync(email, password).ContinueWith(task =>
        {
            if (Succeeded(task, "Logged in as " + email) && onDone != null)
            {
                onDone();
            }
        });
    }

    public void SignInWithGoogle(string idToken)
    {
        // Only the ID token is passed; the access token argument is null.
        Credential credential = GoogleAuthProvider.GetCredential(idToken, null);
        FirebaseAuth.DefaultInstance.SignInWithCredentialAsync(credential).ContinueWith(task =>
        {
            Succeeded(task, "Signed in with Google");
        });
    }

    private bool Succeeded(Task<FirebaseUser> task, string successMessage)
    {
        bool success = !task.IsFaulted && !task.IsCanceled;
        if (OnUpdateStatus != null)
        {
            // The status is the success message, the inner exception's message on a fault, or
            // "Canceled".
            OnUpdateStatus(success ? successMessage : task.IsFaulted ? task.Exception.InnerException.Message : "Canceled");
        }
        return success;
    }
}
