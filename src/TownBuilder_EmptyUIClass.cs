/*
 * Adds no members and only lists GuiWindow under an NGUI menu entry.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Empty")]
public class TownBuilder_EmptyUIClass : GuiWindow
{
}
