/*
 * Runs the artifact panel. The artifact buttons pick currentHolyIndex, and UpdateDisPlay loads the
 * saved level for that index and the matching config row into currentHoly, then shows the name,
 * bonus, costs and which of buy, upgrade and max-upgrade are offered. Buy and LevelUp spend gold
 * or diamonds through Payment, write the change into DataManager._saveHallows and save. When funds
 * are short, they open PanelTanChu with the shortfall and a callback that retries once.
 * Max-upgrade goes through a paid item purchase instead, and UpdateDisPlay must run after any
 * index or level change because the purchase paths read the currentHoly and forItemId it sets.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class PanelHoly : MonoBehaviour 
{
    /// <summary>
    /// 按钮
    /// </summary>
    [SerializeField]
    public Button btnBuy;
    [SerializeField]
    public Button btnLevelUp;
    [SerializeField]
    public Button btnLevelUpMax;
    [SerializeField]
    public Button btnBack;
    [SerializeField]
    public Button[] btnHoly;
    [SerializeField]
    public Text textName;
    [SerializeField]
    public Text textLevel;
    [SerializeField]
    public Text textAppendix;
    [SerializeField]
    public Text textAdd;
    [SerializeField]
    public Text textDiamond;
    [SerializeField]
    public Image[] imgLock;
    [SerializeField]
    public GameObject[] effectHoly;
    /// <summary>
    /// Description text per artifact, indexed by currentHolyIndex, so it needs an entry for each
    /// artifact button.
    /// </summary>
    public string[] scribe;
    /// <summary>
    /// Item id passed to every Payment.UseItem call here; UpdateDisPlay refreshes it from the
    /// current config row's id.
    /// </summary>
    ItemIdEnum forItemId;
    /// <summary>
    /// Config row for the current artifact at its saved level; level-up costs and bonus percentages
    /// come from it.
    /// </summary>
    HallowData currentHoly;
    /// <summary>
    /// Purchase price per artifact index, paid in JinBi or ZuanShi; any other item type leaves the
    /// buy price widgets unchanged.
    /// </summary>
    public CostItemNum[] buyHoly;
    /// <summary>
    /// In each gold/diamond pair only one object is active at a time, chosen by UpdateDisPlay.
    /// </summary>
    public GameObject gobjDiamondBuy;
    public GameObject gobjGoldBuy;
    public Text textDiamondBuy;
    public Text textGoldBuy;
    public GameObject gobjDiamondUpgrade;
    public GameObject gobjGoldUpgrade;
    public Text textDiamondUpgrade;
    public Text textGoldUpgrade;

    /// <summary>
    /// Starts on index 2, so Start speaks ef_Holy[2]; it must be a valid index into btnHoly,
    /// buyHoly, scribe and _saveHallows.
    /// </summary>
    int currentHolyIndex = 2;
    void Start()
    {
        EventTriggerListener.Get(btnBuy.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(btnLevelUp.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(btnLevelUpMax.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(btnBack.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        for (int i = 0; i < btnHoly.Length; ++i)
        {
            // Each artifact button passes its index i as the extra parameter that OnButtonClick
            // reads back.
            EventTriggerListener.Get(btnHoly[i].gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick, i);
        }
        UpdateDisPlay();
        SoundManager.self.SetPlaySpeakAC(SoundManager.self.ef_Holy[currentHolyIndex]);
    }

    void OnEnable()
    {
        // Registers closing this panel on UIManager's PanelAction list; OnDisable pops the last
        // entry to undo it.
        UIManager.mInstance.PanelAction.Add(() =>
        {
            OnClickBack();
        });
    }

    void OnDisable() 
    {
        if (UIManager.mInstance.PanelAction.Count >= 1)
        {
            UIManager.mInstance.PanelAction.RemoveAt(UIManager.mInstance.PanelAction.Count - 1);
        }
    }

    // 按键响应
    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        // Only the artifact buttons carry a parameter, so for the other buttons _index falls back
        // to 0; those buttons match an earlier branch first.
        int _index = _params.Length == 0 ? 0 : (int)_params[0];
        if (go == btnBuy.gameObject)
        {
            OnClickBuy();
        }
        else if (go == btnLevelUp.gameObject)
        {
            OnClickLevelUp();
        }
        else if (go == btnLevelUpMax.gameObject)
        {
            OnClickLevelUpMax();
        }
        else if (go == btnBack.gameObject)
        {
            OnClickBack();
        }
        else if (go == btnHoly[_index].gameObject)
        {
            OnClickHoly(_index);
        }
    }

    public void OnClickBuy()
    {
        Logment.Instance.SetPageLog(false, "神器界面", "购买按钮", UIManager.mInstance.beforePanelName);

        Buy(1);
    }
    /// <summary>
    /// i counts retries left. When the buyHoly price exceeds what the player holds, the top-up
    /// panel opens with the shortfall and an action that redraws and calls Buy again with i one
    /// lower. At i == 0, a purchase that is still short just returns. Example: price 500 gold with
    /// 300 held gives a shortfall of 200 and one retry with i = 0.
    /// </summary>
    void Buy(int i)
    {
        Action action = () => 
        {
            UpdateDisPlay();
        };
        if (buyHoly[currentHolyIndex].itemType == ItemIdEnum.JinBi && buyHoly[currentHolyIndex].num > Payment.Instance.GetItem(ItemIdEnum.JinBi).Count)
        {
            // No retries left, so it stops here instead of reopening the top-up panel, which ends
            // the loop.
            if (i == 0)
            {
                return;
            }
            action += () =>
            {
                // The captured i is decremented inside the callback, so the retry runs with 0.
                i--;
                Buy(i);
            };
            UIManager.mInstance.OpenUI(EnumUIType.PanelTanChu);
            PanelTanChu panel = UIManager.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();
            panel.InitBuy((int)NumType.coinBuy, buyHoly[currentHolyIndex].num  - Payment.Instance.GetItem(ItemIdEnum.JinBi).Count, action);
        }
        else if (buyHoly[currentHolyIndex].itemType == ItemIdEnum.ZuanShi && buyHoly[currentHolyIndex].num > Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count)
        {
            if (i == 0)
            {
                return;
            }
            action += () =>
            {
                i--;
                Buy(i);
            };
            UIManager.mInstance.OpenUI(EnumUIType.PanelTanChu);
            PanelTanChu panel = UIManager.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();
            panel.InitBuy((int)NumType.diamondBuy, buyHoly[currentHolyIndex].num  - Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count, action);
           
        }
        else
        {
            // Funds suffice: marks the artifact owned, charges, saves, then redraws so the buy
            // button gives way to the upgrade buttons, and shows the new-item panel for this
            // index.
            DataManager.Instance._saveHallows[currentHolyIndex].isHave = true;
            Payment.Instance.UseItem(buyHoly[currentHolyIndex].itemType, buyHoly[currentHolyIndex].num,forItemId);
            DataManager.Instance.SetSaveData();
            UpdateDisPlay();
            UIManager.mInstance.OpenUI(EnumUIType.PanelGetNew);
            UIManager.mInstance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(4, null, 1,currentHolyIndex);
        }
    }
    public void OnClickLevelUp()
    {
        LevelUp(1);
        Logment.Instance.SetPageLog(false, "神器界面", "升级按钮", UIManager.mInstance.beforePanelName);
    }
    /// <summary>
    /// Raises the saved level by one while it is below the cap. Levels up to 5 cost
    /// currentHoly.costCoin in gold; higher levels cost costDiamond. The price comes from the row
    /// loaded by UpdateDisPlay. Shortfalls use the same one-retry scheme as Buy.
    /// </summary>
    void LevelUp(int i)
    {
        SoundManager.self.SetEffectAC(SoundManager.self.upgrade);
        Action action = () =>
        {
            UpdateDisPlay();
        };
        // The cap is read from the config row of the current artifact's own level, both here and
        // in OnClickLevelUpMax.
        if (DataManager.Instance._saveHallows[currentHolyIndex].hallowLevel < ConfigData.Instance().hallowConfigData[currentHolyIndex][DataManager.Instance._saveHallows[currentHolyIndex].hallowLevel].levelLimit)
        {
            // Each shortfall branch only matches the currency used at this level, so a player
            // short on diamonds at level 3 still goes on to pay in gold.
            if (currentHoly.costDiamond > Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count && DataManager.Instance._saveHallows[currentHolyIndex].hallowLevel>5)
            {
                if (i == 0)
                {
                    return;
                }
                action += () =>
                {
                    i--;
                    LevelUp(i);
                };
                UIManager.mInstance.OpenUI(EnumUIType.PanelTanChu);
                PanelTanChu panel = UIManager.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();
                panel.InitBuy((int)NumType.diamondBuy, currentHoly.costDiamond - Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count, action);
            }
            else if (currentHoly.costCoin > Payment.Instance.GetItem(ItemIdEnum.JinBi).Count && DataManager.Instance._saveHallows[currentHolyIndex].hallowLevel <= 5)
            {
                if (i == 0)
                {
                    return;
                }
                action += () =>
                {
                    i--;
                    LevelUp(i);
                };
                UIManager.mInstance.OpenUI(EnumUIType.PanelTanChu);
                PanelTanChu panel = UIManager.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();
                panel.InitBuy((int)NumType.coinBuy, currentHoly.costCoin - Payment.Instance.GetItem(ItemIdEnum.JinBi).Count, action);
            }
            else
            {
                // Same level-5 boundary as the checks above and as UpdateDisPlay's cost labels;
                // changing it in only one place would charge a currency the panel does not show.
                if (DataManager.Instance._saveHallows[currentHolyIndex].hallowLevel <= 5)
                {
                    Payment.Instance.UseItem(ItemIdEnum.JinBi, currentHoly.costCoin,forItemId);
                }
                else
                {
                    Payment.Instance.UseItem(ItemIdEnum.ZuanShi, currentHoly.costDiamond,forItemId);
                }
                DataManager.Instance._saveHallows[currentHolyIndex].hallowLevel++;
                DataManager.Instance.SetSaveData();
            }
        }
        // Every path except the early returns saves and redraws here, including at the cap, so the
        // labels show the new level's costs.
        DataManager.Instance.SetSaveData();
        UpdateDisPlay();
    }
    /// <summary>
    /// Below the cap, buys the YiJianManJi item through Payment.StartBuyItem. Only on a Complete
    /// result is the level set straight to the cap, then saved, redrawn and shown with the new-item
    /// panel in mode 2, where Buy uses mode 1.
    /// </summary>
    public void OnClickLevelUpMax()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.upgrade);
        if (DataManager.Instance._saveHallows[currentHolyIndex].hallowLevel<ConfigData.Instance().hallowConfigData[currentHolyIndex][DataManager.Instance._saveHallows[currentHolyIndex].hallowLevel].levelLimit)
        {
            Action a = () =>
            {
                // Records a key built from 3, the artifact index and 0, for example "3_1_0" for
                // index 1.
                DataManager.Instance.RecordMax = string.Format("{0}_{1}_{2}", 3, currentHolyIndex, 0);
                Payment.Instance.StartBuyItem(ItemIdEnum.YiJianManJi, (PayResult payResult, int num, int payType) =>
                 {
                     if (payResult.code == PayResultCode.Complete)
                     {
                         // The cap is read after payment from the row of the level at that moment.
                         DataManager.Instance._saveHallows[currentHolyIndex].hallowLevel = ConfigData.Instance().hallowConfigData[currentHolyIndex][DataManager.Instance._saveHallows[currentHolyIndex].hallowLevel].levelLimit;
                         DataManager.Instance.SetSaveData();
                         UpdateDisPlay();
                         UIManager.mInstance.OpenUI(EnumUIType.PanelGetNew);
                         UIManager.mInstance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(4, null, 2, currentHolyIndex);
                     }
                 }, true);
               
            };
            a.Invoke();
        }
        // Logged on every click, even at the cap where no purchase starts.
        Logment.Instance.SetPageLog(false, "神器界面", "一键满级", UIManager.mInstance.beforePanelName);
    }
    /// <summary>
    /// Saves and calls GetPower before closing, then picks what comes next. With no failure panel,
    /// an open game panel gets Dead() unless its revive prompt is showing. Without a game panel,
    /// nowPage 1 or 2 reopens the matching selection panel, and any other value opens nothing. If a
    /// failure panel exists, its scale is set back to 1.
    /// </summary>
    public void OnClickBack()
    {
        
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        DataManager.Instance.SetSaveData();
        DataManager.Instance.GetPower();
        
        UIManager.mInstance.CloseUI(EnumUIType.PanelHoly);
        if (UIManager.mInstance.GetUIObject(EnumUIType.PanelFailure) == null)
        {
            if (UIManager.mInstance.GetUIObject(EnumUIType.GamePanel))
            {
                if (!UIManager.mInstance.panelGame.tfRevive.gameObject.activeSelf)
                {
                    UIManager.mInstance.panelGame.Dead();
                }
            }
            else
            {
                if (SelectManager.self.nowPage == 1)
                {
                    UIManager.mInstance.OpenUI(EnumUIType.PanelSelectAoteman);

                }
                else if (SelectManager.self.nowPage == 2)
                {
                    UIManager.mInstance.OpenUI(EnumUIType.PanelSelectPet);
                }
            }
        }
        else
        {
            UIManager.mInstance.GetUIObject(EnumUIType.PanelFailure).transform.localScale = new Vector3(1, 1, 1);
        }
    }
    /// <summary>
    /// 点击神器切换神器界面
    /// </summary>
    /// <param name="i"></param>
    public void OnClickHoly(int i)
    {
        // The voice clip plays only when switching to a different artifact; the display is
        // refreshed either way.
        if (i!=currentHolyIndex)
        {
            SoundManager.self.SetPlaySpeakAC(SoundManager.self.ef_Holy[i]);
        }
        currentHolyIndex = i;
        UpdateDisPlay();
    }
    public void UpdateDisPlay()
    {
        // Level L selects config row L, so hallowConfigData[index] needs a row for every level up
        // to the cap.
        int level = DataManager.Instance._saveHallows[currentHolyIndex].hallowLevel;
        currentHoly = ConfigData.Instance().hallowConfigData[currentHolyIndex][level];
        textName.text = string.Format("{0}", currentHoly.name, level);
        textLevel.text = string.Format("等级{0}", level);
        textAppendix.text = scribe[currentHolyIndex];
        forItemId = DataManager.Instance.GetHolyItemId(currentHoly.id);
        // Owned artifacts show the upgrade buttons with a level-dependent currency; unowned ones
        // show the buy button with their buyHoly price.
        if (DataManager.Instance._saveHallows[currentHolyIndex].isHave)
        {
            btnBuy.gameObject.SetActive(false);
            btnLevelUp.gameObject.SetActive(true);
            btnLevelUpMax.gameObject.SetActive(true);
            if (level<=5)
            {
                gobjDiamondUpgrade.SetActive(false);
                gobjGoldUpgrade.SetActive(true);
                textGoldUpgrade.text = currentHoly.costCoin.ToString();
            }
            else if (level>5)
            {
                gobjDiamondUpgrade.SetActive(true);
                gobjGoldUpgrade.SetActive(false);
                textDiamondUpgrade.text = currentHoly.costDiamond.ToString();
            }

        }
        else
        {
            btnBuy.gameObject.SetActive(true);
            btnLevelUp.gameObject.SetActive(false);
            btnLevelUpMax.gameObject.SetActive(false);
            if (buyHoly[currentHolyIndex].itemType==ItemIdEnum.JinBi)
            {
                gobjDiamondBuy.SetActive(false);
                gobjGoldBuy.SetActive(true);
                textGoldBuy.text = buyHoly[currentHolyIndex].num.ToString();
            }
            else if (buyHoly[currentHolyIndex].itemType == ItemIdEnum.ZuanShi)
            {
                gobjDiamondBuy.SetActive(true);
                gobjGoldBuy.SetActive(false);
                textDiamondBuy.text = buyHoly[currentHolyIndex].num.ToString();
            }
        }
        // At the cap, all three action buttons are hidden, overriding the choices above, so this
        // check has to stay after them.
        if (level == currentHoly.levelLimit)
        {
            btnBuy.gameObject.SetActive(false);
            btnLevelUp.gameObject.SetActive(false);
            btnLevelUpMax.gameObject.SetActive(false);
        }
        // Only the current artifact's effect stays active; effectHoly is indexed like btnHoly.
        for (int i = 0;i< effectHoly.Length;i++)
        {
            effectHoly[i].gameObject.SetActive(currentHolyIndex == i);
        }
        // The bonus wording depends on the artifact index. Percentages are fractions times 100
        // cast to int, which truncates, so 0.155 gives 15. An index above 4 leaves the previous
        // text.
        switch (currentHolyIndex)
        {
            case 0:
                textAdd.text = string.Format("增加生命值{0}%", (int)(currentHoly.lifeAddPercent*100));
                break;
            case 1:
                textAdd.text = string.Format("增加暴击率{0}%", (int)(currentHoly.critRateAddPercent*100));
                break;
            case 2:
                textAdd.text = string.Format("增加攻击力{0}%", (int)(currentHoly.atkAddPercent*100));
                break;
            case 3:
                textAdd.text = string.Format("增加暴击伤害{0}%", (int)(currentHoly.critDamageAddPercent*100));
                break;
            case 4:
                textAdd.text = string.Format("增加生命值{0}%和攻击力{1}%", (int)(currentHoly.lifeAddPercent*100), (int)(currentHoly.atkAddPercent*100));
                break;

        }
        textDiamond.text = currentHoly.costDiamond.ToString();
    }
}
