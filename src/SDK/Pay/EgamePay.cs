using UnityEngine;

namespace SDK.Pay
{
    /// <summary>
    /// 0计费
    /// </summary>
    public class EgamePay : BasePay
    {
    }
}
