// Stand-in for UGUI's UnityEngine.EventSystems.UIBehaviour, the MonoBehaviour that the UI components
// (Graphic, Selectable, GridLayoutGroup, EventSystem) derive from, written for MiniGame.

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        // Enabled and on an object active in the hierarchy.
        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }
}
