// Stand-in for UGUI's UnityEngine.UI.GridLayoutGroup, written for MiniGame: TaskWindowView and
// StageShopWindowView switch it off and on to lay out their lists again. There is no layout here
// (no sizes or art), so it is a component that can be enabled and disabled and nothing more.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
    }
}
