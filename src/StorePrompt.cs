/*
 * Offers OpenPrompt and CheckCurrency; both bodies are empty, so calls change nothing.
 */
using UnityEngine;

public class StorePrompt : MonoBehaviour
{
    public void OpenPrompt()
    {
    }

    public void CheckCurrency(int value)
    {
    }
}
