using LitJson;

namespace MiniGame.FrameWork
{
    /// <summary>
    /// A data proxy: takes the data of its command and tells its subscribers (the window
    /// controllers) that it changed.
    /// </summary>
    public interface IProxy
    {
        void Update(JsonData data);

        void AddRefreshEvent(HttpRefreshData func);

        void RemoveRefreshEvent(HttpRefreshData func);
    }
}
