/*
 * Border shape choices, with None at -1 set apart from the shapes.
 */
using UnityEngine;

public enum BorderType
{
    None = -1,
    Rect = 0,
    Circle = 1
}
