// Stand-in for DoozyUI's UIManager (shows and hides UIElements by name and category).
using System.Collections.Generic;
using UnityEngine;

namespace DoozyUI
{
    public static class UIManager
    {
        public static List<UIElement> GetUiElements(string elementName, string elementCategory)
        {
            var list = new List<UIElement>();
            foreach (var e in Resources.FindObjectsOfTypeAll<UIElement>())
                if (e.elementName == elementName && e.elementCategory == elementCategory) list.Add(e);
            return list;
        }

        public static void ShowUiElement(string elementName, string elementCategory) => SetVisible(elementName, elementCategory, true);

        public static void HideUiElement(string elementName, string elementCategory) => SetVisible(elementName, elementCategory, false);

        /// <summary>
        /// This only sets isVisible and the active state, with none of the In and Out animations a
        /// DoozyUI UIElement plays.
        /// </summary>
        static void SetVisible(string elementName, string elementCategory, bool visible)
        {
            foreach (var e in GetUiElements(elementName, elementCategory))
            {
                e.isVisible = visible;
                e.gameObject.SetActive(visible);
            }
        }
    }
}
