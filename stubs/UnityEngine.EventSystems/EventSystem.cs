// Stand-in for UGUI's UnityEngine.EventSystems.EventSystem, written for MiniGame: the start-up scene
// holds one on its own object (GameMain keeps it across scene loads). Touches on the screen come in
// through UnityStubs.Touch, which sends the pointer events to the touched object's handlers.

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
    }
}
