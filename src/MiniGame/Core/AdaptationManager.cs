namespace MiniGame.Core
{
    /// <summary>
    /// The UI's size on the device: the design size widened or heightened to the screen's aspect,
    /// so it covers the whole screen and is never smaller than the design size. A 640x960 design on
    /// a 640x1136 screen gives 640x1136; on a 768x1024 screen 720x960.
    /// </summary>
    public static class AdaptationManager
    {
        private static float _realWide;
        private static float _realHigh;

        public static float realWide
        {
            get { return _realWide; }
        }

        public static float realHigh
        {
            get { return _realHigh; }
        }

        public static void SetScreen(float designWide, float designHigh, int screenWide, int screenHigh)
        {
            float screenAspect = (float)screenWide / screenHigh;
            if (screenAspect < designWide / designHigh)
            {
                _realWide = designWide;
                _realHigh = designWide / screenAspect;
            }
            else
            {
                _realHigh = designHigh;
                _realWide = designHigh * screenAspect;
            }
        }
    }
}
