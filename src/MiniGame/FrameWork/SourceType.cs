namespace MiniGame.FrameWork
{
    /// <summary>
    /// Where a sound's clip comes from (SoundVO.type).
    /// </summary>
    public enum SourceType
    {
        SERVER
    }
}
