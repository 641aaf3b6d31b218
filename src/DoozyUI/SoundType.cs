/*
 * Sound categories, numbered 0 to 2: All, UIButtons or UIElements.
 */
using UnityEngine;

namespace DoozyUI
{
    public enum SoundType
    {
        All = 0,
        UIButtons = 1,
        UIElements = 2
    }
}
