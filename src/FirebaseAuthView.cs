/*
 * Holds a read-only group of nickname, username and password strings. Also defines a base
 * component giving each auth screen its email, password and status UI fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnityCredentials
{
    public UnityCredentials(string nickname, string username, string password)
    {
        Nickname = nickname;
        Username = username;
        Password = password;
    }

    public string Nickname { get; private set; }

    public string Username { get; private set; }

    public string Password { get; private set; }
}

public abstract class FirebaseAuthView : MonoBehaviour
{
    public InputField EmailAddress;
    public InputField Password;
    public Text StatusText;
}
