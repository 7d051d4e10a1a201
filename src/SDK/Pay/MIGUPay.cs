namespace SDK.Pay
{
    /// <summary>
    /// 2计费DES咪咕
    /// </summary>
    public class MIGUPay : BasePay
{

}
}
