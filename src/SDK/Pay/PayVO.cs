using ProtoBuf;

namespace SDK.Pay
{
    /// <summary>
    /// 计费点(identifier.txt), keyed "0_<pid>".
    /// </summary>
    [ProtoContract]
    public class PayVO
    {
        [ProtoMember(1)]
        public string identifier;
    }
}
