namespace MiniGame.Core
{
    /// <summary>
    /// Values of ResultManager.model.
    /// </summary>
    public class ModeType
    {
        //The run of a check-point level (LimitSceneView sets model 2): only after it do the free
        //packs LBFree0/LBFree1 chain the next push.
        public const int CHECKPOINT = 2;
    }
}
