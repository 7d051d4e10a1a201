namespace MiniGame.FrameWork
{
    /// <summary>
    /// Work run once a frame by FrameRefreshManager.
    /// </summary>
    public delegate void UpdateEvent();
}
