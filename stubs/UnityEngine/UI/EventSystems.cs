// Stand-in for UnityEngine.EventSystems: UIBehaviour, EventSystem (current and the selected object) and EventTrigger.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current { get { return systems.Count > 0 ? systems[0] : null; } }

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// Only stores the object, while Unity also sends deselect and select events.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        void OnEnable() { systems.Add(this); }
        void OnDisable() { systems.Remove(this); }

        internal static void ResetState() { systems.Clear(); }
    }

    public class EventTrigger : MonoBehaviour { }
}
