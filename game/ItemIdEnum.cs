/// <summary>
/// SDK道具id: the numbers are the item ids of the SDK (reward strings "type_id_count", pay config
/// itemId, saved item table), so they must never change.
/// </summary>
public enum ItemIdEnum
{
    JinBi = 1,                      //金币
    ZuanShi = 2,                    //钻石
    TiLi = 3,                       //体力
    AoTeShuiJing = 4,               //奥特水晶
    XingZhiChen = 5,                //星之尘
    YiJianManJi = 6,                //一键满级
    GuanKa = 7,                     //关卡(解锁关卡显示用)

    /// <summary>
    /// Fragment id is 11 plus the pet index: pet 2 (ChongWu2 = 113) has fragment 13, as the
    /// comments show.
    /// </summary>
    DianZiGeMoLaSuiPian = 11,       //电子哥莫拉碎片(宠物0)
    ShengShouXiePaDunSuiPian = 12,  //圣兽谢帕顿碎片(宠物1)
    JiFengBaLaiLuSuiPian = 13,      //海帕杰顿碎片(宠物2)
    ShiZiXingJiaLuMuSuiPian = 14,   //十字星伽鲁姆碎片(宠物3)
    SuiPian4 = 15,                  //宠物4碎片

    /// <summary>
    /// The pay point in each comment is not derived from the id: JinBi50000 = 21 is pay point 1.
    /// </summary>
    JinBi50000 = 21,                //金币包 计费点1
    ZuanShi288 = 22,                //小钻石包 计费点3
    ZuanShi888 = 23,                //大钻石包 计费点4
    HuangJinVIP = 24,               //黄金VIP 计费点5
    BaiYinVIP = 25,                 //白银VIP 计费点6
    QuanJueSeLiBao = 26,            //全角色礼包 计费点7
    ChongWuDaLiBao = 27,            //宠物大礼包 计费点8
    ShouChongLiBao = 28,            //首充礼包 计费点15
    OnePercentLiBao = 29,           //一分钱礼包 计费点16
    SaiLuoGift = 30,                //赛罗礼包 计费点18

    MonthForCUVIP = 41,             //联通包月 计费点201
    MonthForCUJinPai = 42,          //联通包月金牌 计费点202
    MonthForCUBoJin = 43,           //联通包月铂金 计费点203
    MonthForCM = 44,                //移动包月

    /// <summary>
    /// Hero id is 101 plus the hero index, so JueSe3 = 104.
    /// </summary>
    JueSe0 = 101,                   //角色0(初始角色)
    JueSe1 = 102,                   //角色1(赛罗) 计费点17
    JueSe2 = 103,                   //角色2 计费点12
    JueSe3 = 104,                   //角色3 计费点10
    JueSe4 = 105,                   //角色4 计费点11

    /// <summary>
    /// Pet id is 111 plus the pet index, 100 above that pet's fragment id.
    /// </summary>
    ChongWu0 = 111,                 //宠物0
    ChongWu1 = 112,                 //宠物1(圣兽谢帕顿) 计费点14
    ChongWu2 = 113,                 //宠物2(海帕杰顿) 计费点13
    ChongWu3 = 114,                 //宠物3
    ChongWu4 = 115,                 //宠物4

    ShengQi0 = 121,                 //圣器0
    ShengQi1 = 122,
    ShengQi2 = 123,
    ShengQi3 = 124,
    ShengQi4 = 125,
}
