/*
 * Checks proposed track names against a comma-separated banned list read in Start from the
 * BannedStrings text resource, and offers a separate test for text with no letters or digits.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class TrackNameValidator : MonoBehaviour
{
    private string[] bannedStrings;

    // Start is called before the first frame update
    private void Start()
    {
        LoadBannedStrings();
    }

    private void LoadBannedStrings()
    {
        // A missing resource leaves the list empty, in which case ContainsProfanity returns false
        // for every input.
        bannedStrings = new string[0];

        TextAsset tex = Resources.Load<TextAsset>("BannedStrings");
        if (tex != null)
        {
            bannedStrings = tex.text.Split(',');
        }
    }

    public bool ContainsSpecialCharacters(string text)
    {
        // True only when the text holds no ASCII letter or digit at all: "a!" gives false, "!!"
        // gives true.
        return !Regex.IsMatch(text, "[a-z0-9]", RegexOptions.IgnoreCase);
    }

    public bool ContainsProfanity(string text)
    {
        Debug.Log("TrackNameValidator: Processig string for profanity");
        // Walking backwards keeps the indexes of unvisited characters valid while characters are
        // removed. Every non-letter goes, digits and spaces included, so "Ab 1-c" becomes "Abc"
        // and then "abc".
        for (int i = text.Length - 1; i >= 0; i--)
        {
            if (!Regex.IsMatch(text[i].ToString(), "[a-z]", RegexOptions.IgnoreCase))
            {
                //We have a special character here so remove it
                text = text.Remove(i, 1);
            }
        }

        text = text.Replace(" ", string.Empty);
        text = text.ToLower();

        if (bannedStrings.Length > 0)
        {
            foreach (string bannedString in bannedStrings)
            {
                // Each entry is matched as a substring exactly as it came from the split.
                if (text.Contains(bannedString))
                {
                    Debug.Log("TrackNameValidator: Profanity detected !!!! ");
                    return true;
                }
            }
            Debug.Log("TrackNameValidator: Text is clean, no profanity detected");
            return false;
        }
        else
        {
            //Should not get to this point, but just in case
            Debug.Log("TrackNameValidator: banned strings list is empty, returning false by default");
            return false;
        }
    }
}
