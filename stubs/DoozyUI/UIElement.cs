// Stand-in for DoozyUI's UIElement (a named UI panel that UIManager shows and hides).
using UnityEngine;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public string elementName;
        public string elementCategory = "Uncategorized";
        public bool isVisible;
    }
}
