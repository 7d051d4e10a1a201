/*
 * Destroys its own game object two seconds after Start, by scheduling the private Destroy method
 * through Invoke.
 */
using UnityEngine;

namespace Assets.Script.Game.Windows.Tips
{
    /// <summary>
    /// 游戏开始过渡动画
    /// </summary>
    public class GameStartTaskItem : MonoBehaviour
    {
        private void Start()
        {
            Invoke("Destroy",2f);
        }
        private void Destroy()
        {
            Destroy(gameObject);
        }
    }
}
