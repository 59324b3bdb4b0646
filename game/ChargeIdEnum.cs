/// <summary>
/// SDK计费点id (the numbers are the charge ids of the pay config). Only the one that a line names is
/// listed; the other charges are passed as plain ints.
/// </summary>
public enum ChargeIdEnum
{
    BaiYinVIP = 6,          //白银会员
}
