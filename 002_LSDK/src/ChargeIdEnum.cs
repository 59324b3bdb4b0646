/// <summary>
/// SDK计费点id (the numbers are the charge ids of the pay config, MissionOrderCensor and the
/// purchase panels switch on them).
/// </summary>
public enum ChargeIdEnum
{
    JinBi = 1,              //金币包(JinBi50000)
    JinBiDa = 2,            //大金币包
    ZuanShi = 3,            //小钻石包(ZuanShi288)
    ZuanShiDa = 4,          //大钻石包(ZuanShi888)
    HuangJinVIP = 5,
    BaiYinVIP = 6,
    QuanJueSeLiBao = 7,
    ChongWuDaLiBao = 8,
    YiJianManJi = 9,
    JueSe2 = 10,            //欧布·闪电
    JueSe3 = 11,            //迪迦·闪耀
    JueSe1 = 12,            //艾克斯·超越
    ChongWu2 = 13,          //海帕杰顿
    ChongWu1 = 14,          //圣兽谢帕顿
    ShouChongLiBao = 15,
    OnePercentLiBao = 16,
    JueSe4 = 17,            //赛罗
    SaiLuoGift = 18,
    MonthForCUVIP = 201,
    MonthForCUJinPai = 202,
    MonthForCUBoJin = 203,
    MonthForCM = 204,       //移动包月
}
