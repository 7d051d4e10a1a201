using UnityEngine;

namespace MiniGame.Core
{
    /// <summary>
    /// A window's view. Init instantiates the prefab Prefab/UI/&lt;viewName&gt; as panel under the
    /// window layer of LayersManager given by layer; Show and Hide switch the panel on and off,
    /// Dispose destroys it. The subclass finds its children in panel after base.Init.
    /// </summary>
    public class BasicWindow
    {
        protected Transform panel;

        /// <summary>
        /// The window layer (WindowsLayer, 1 to 5; a higher layer is drawn over a lower one).
        /// </summary>
        public virtual int layer
        {
            get { return WindowsLayer.WindowLayer_1; }
        }

        /// <summary>
        /// The prefab's name under Prefab/UI/, also the panel's name.
        /// </summary>
        public virtual string viewName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// A modal window: its prefab carries its own full-screen background over what lies
        /// beneath.
        /// </summary>
        protected virtual bool ismodel
        {
            get { return false; }
        }

        public virtual void Init()
        {
            GameObject go = PoolManager.Instance.GetUIPrefab(viewName);
            if (go == null)
            {
                throw new System.InvalidOperationException("BasicWindow: no prefab Prefab/UI/" + viewName);
            }
            go.name = viewName;
            panel = go.transform;
            panel.SetParent(LayersManager.Instance.GetLayer(layer), false);
        }

        public virtual void SetData(object obj)
        {
        }

        /// <summary>
        /// Switches the panel on, in front of the other windows of its layer.
        /// </summary>
        public virtual void Show()
        {
            if (panel == null)
            {
                return;
            }
            panel.gameObject.SetActive(true);
            panel.SetAsLastSibling();
        }

        public virtual void Hide()
        {
            if (panel == null)
            {
                return;
            }
            panel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Destroys the panel; a view that has already let go of it (panel null) is left as it is.
        /// </summary>
        public virtual void Dispose()
        {
            if (panel == null)
            {
                return;
            }
            Object.Destroy(panel.gameObject);
            panel = null;
        }

        /// <summary>
        /// Pins tran to the top edge of the adapted screen.
        /// </summary>
        protected void Top(Transform tran)
        {
            Vector3 pos = tran.localPosition;
            pos.y = AdaptationManager.realHigh * 0.5f;
            tran.localPosition = pos;
        }

        /// <summary>
        /// Pins tran to the bottom edge of the adapted screen.
        /// </summary>
        protected void Bottom(Transform tran)
        {
            Vector3 pos = tran.localPosition;
            pos.y = -AdaptationManager.realHigh * 0.5f;
            tran.localPosition = pos;
        }

        /// <summary>
        /// Sizes rect to the whole adapted screen.
        /// </summary>
        protected void FullRect(RectTransform rect)
        {
            rect.sizeDelta = new Vector2(AdaptationManager.realWide, AdaptationManager.realHigh);
        }
    }
}
