using System.Collections.Generic;
using UnityEngine;

namespace MiniGame.Core
{
    /// <summary>
    /// The window layers 1 to 5, children "Layer1" to "Layer5" of the Canvas in that order, so a
    /// higher layer is drawn over a lower one.
    /// </summary>
    public class LayersManager
    {
        private static readonly LayersManager _instance = new LayersManager();

        public static LayersManager Instance
        {
            get { return _instance; }
        }

        private readonly Dictionary<int, Transform> _layers = new Dictionary<int, Transform>();

        public void Init(Transform canvas)
        {
            for (int i = WindowsLayer.WindowLayer_1; i <= WindowsLayer.WindowLayer_5; i++)
            {
                GameObject go = new GameObject("Layer" + i, typeof(RectTransform));
                go.transform.SetParent(canvas, false);
                _layers[i] = go.transform;
            }
        }

        /// <summary>
        /// The transform of window layer layer (1 to 5).
        /// </summary>
        public Transform GetLayer(int layer)
        {
            return _layers[layer];
        }
    }
}
