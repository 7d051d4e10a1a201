/*
 * Home scene view whose Init, Show, SceneLoaded, Hide and Dispose each only call the BaseSceneView
 * implementation and add no behaviour of their own.
 */
using MiniGame.Core;
using MiniGame.Windows;
using UnityEngine;

namespace MiniGame.Scenes
{
    /// <summary>
    /// 主界面场景视图
    /// </summary>
    public class MainSceneView : BaseSceneView
    {
        public override void Init()
        {
            base.Init();
        }
        public override void Show()
        {
            base.Show();
        }
        public override void SceneLoaded()
        {
            base.SceneLoaded();
        }
        public override void Hide()
        {
            base.Hide();
        }
        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
