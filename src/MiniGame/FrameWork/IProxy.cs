namespace MiniGame.FrameWork
{
    /// <summary>
    /// A data proxy: tells its subscribers (the window controllers) that its data changed.
    /// </summary>
    public interface IProxy
    {
        void AddRefreshEvent(HttpRefreshData func);

        void RemoveRefreshEvent(HttpRefreshData func);
    }
}
