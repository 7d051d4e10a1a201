namespace ProtoBuf
{
    /// <summary>
    /// Outside this assembly a token can be passed on, but not built or read.
    /// </summary>
    public struct SubItemToken
    {
        internal readonly int value;

        internal SubItemToken(int value)
        {
            this.value = value;
        }
    }
}
