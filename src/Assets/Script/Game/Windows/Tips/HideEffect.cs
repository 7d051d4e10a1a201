/*
 * Hides its own game object by deactivating it whenever the private Hide method is invoked.
 */
using UnityEngine;

namespace Assets.Script.Game.Windows.Tips
{
    /// <summary>
    /// 隐藏特效
    /// </summary>
    public class HideEffect : MonoBehaviour
    {
        private void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
