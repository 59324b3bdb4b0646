/*
 * Drives the pet upgrade panel. It shows the selected pet's level, name, portrait, the cost of its
 * next level step and its purchase price, and it animates a six-digit fight-power readout. All
 * state is read from DataManager.Instance and indexed by curPetI, so each refresh reflects
 * whichever pet is selected at that moment. Ordinary level-ups are passed on to PanelSelectPet.
 * The max-level purchase goes through Payment and, on success, writes level 20 and stage 5
 * directly, saves, plays the star animation and then refreshes. Power changes are shown by
 * counting powerNumNow toward powerNum one frame at a time, and SwitchPower starts or replaces
 * that count.
 */
using System.Collections;
using System.Collections.Generic;
using LSDK;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
public class PanelPetUpdate : MonoBehaviour
{
    public PanelSelectPet panelSelectPet;
    public Prosperity prosperity;
    int petNum;




    public Button btnLevelUp;
    public Button btnLevelMax;
    public Button btnBuy;
    public Button btnCompuse;
    public GameObject gObjNotBuy;
    public GameObject gObjNotMax;
    public Text textName;
    public Text textLevel;
    public Image imgPortrait;
    public Sprite[] spPortrait;
    public Image imgSab;
    public Sprite[] spSab;
    public Transform tfPetBuyCost;
    public Transform tfPetCompuseCost;
    public Transform tfPetUpdateCost;
    public GameObject updateContent;

    public GameObject gObjFight;

    ItemIdEnum forItemId;

    public Text textRMB;
    public Text textDiamondBuy;
    public Transform rmbBuyTf;
    public Transform diamondBuyTf;

    public Transform ygObj;
    public Transform ksObj;
    public Text ksRMBText;

    float autoTime;
    public float autoMaxTime;
    /// <summary>
    /// Unscaled time of the last accepted level-up click, which OnClickLevelUp compares against.
    /// </summary>
    float saveTime;
    [System.NonSerialized]
    public static int beforePetI;

    /// <summary>
    /// Target power that the readout counts toward, while powerNumNow holds the value reached so
    /// far.
    /// </summary>
    int powerNum;
    int powerNumNow;
    // The running count, stopped when a new change starts so only one count moves the value.
    Coroutine changingPower;
    int powerBefore;



    private void OnEnable()
    {
        // Level 20 is the cap used throughout this class, and at the cap both the gObjNotBuy and
        // gObjNotMax groups are hidden.
        if (DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel == 20)
        {
            gObjNotBuy.SetActive(false);
            gObjNotMax.SetActive(false);
        }
        // The content stays hidden for 0.7 seconds before UpdateDisplay fills it in.
        StartCoroutine(DisplayProsperity());
        DataManager.Instance.GetPower();
        powerNum = DataManager.fighterPower[DataManager.Instance.curPlayerI];

        // All power values start equal, so the readout shows the current power at once with no
        // count running.
        powerNumNow = powerNum;

        powerBefore = powerNum;

        gObjFight.SetActive(true);
        Tool.SetCoroutine(this, () =>
        {
            gObjFight.SetActive(false);
        }, 1.7f, false);
        UpdatePower();
    }
    IEnumerator DisplayProsperity()
    {
        updateContent.SetActive(false);

        yield return new WaitForSeconds(.7f);

        updateContent.SetActive(true);
        UpdateDisplay();
    }

    // Use this for initialization
    void Start()
    {
        DataManager.Instance.GetPower();
        petNum = DataManager.Instance._savePets.Length;


        // Ownership picks which group is shown. The level check after it overrides both to hidden
        // at level 20, so the order of these two checks matters.
        if (DataManager.Instance._savePets[DataManager.Instance.curPetI].isHave)
        {
            gObjNotBuy.SetActive(false);
            gObjNotMax.SetActive(true);
        }
        else
        {
            gObjNotBuy.SetActive(true);
            gObjNotMax.SetActive(false);
        }

        if (DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel == 20)
        {
            gObjNotBuy.SetActive(false);
            gObjNotMax.SetActive(false);
        }
    }

    public void OnClickPoint()
    {
    }

    public void OnClickLevelUp()
    {
        // A click within 0.7 seconds of the last accepted one is dropped before the sound and the
        // level-up, so a rapid double tap raises the level once.
        if (Time.unscaledTime - saveTime < 0.7f)
        {
            return;
        }
        SoundManager.self.SetEffectAC(SoundManager.self.upgrade);

        saveTime = Time.unscaledTime;
        prosperity.isInLevelUp = true;
        
        LevelUp(1);
    }
    public void LevelUp(int i)
    {
        panelSelectPet.PetLevelUp(i);
    }

    public void OnClickLevelMax()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.upgrade);
        // The purchase runs only below level 20. At level 20 only the page log at the end is
        // written.
        if (DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel < 20)
        {
            System.Action func = () =>
           {
               // The record string puts the pet index between fixed fields, for example "2_3_0"
               // for pet 3.
               DataManager.Instance.RecordMax = string.Format("{0}_{1}_{2}", 2, DataManager.Instance.curPetI, 0);
               Payment.Instance.StartBuyItem(ItemIdEnum.YiJianManJi, (payResult, num, payType) =>
              {
                  if (payResult.code == PayResultCode.Ok)
                  {
                      SoundManager.self.SetEffectAC(SoundManager.self.upgrade);
                      // The stage before the jump is kept and passed to MaxPetStar once the reward
                      // panel is dismissed.
                      int beforeStageI = DataManager.Instance._savePets[DataManager.Instance.curPetI].petStageI;
                      DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel = 20;
                      DataManager.Instance._savePets[DataManager.Instance.curPetI].petStageI = 5;
                      DataManager.Instance.SetSaveData();
                      DataManager.Instance.GetPower();
                      Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGetNew);
                      Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(2, () =>
                      {
                          gObjNotBuy.SetActive(false);
                          gObjNotMax.SetActive(false);
                          // Remembers the pet being maxed. The delayed SwitchPower below runs only
                          // if the same pet is still selected 1.5 seconds later, so a switch in
                          // between does not recount power for another pet.
                          beforePetI = DataManager.Instance.curPetI;
                          StartCoroutine(prosperity.MaxPetStar(beforeStageI, () =>
                          {
                              UpdateDisplay();
                          Tool.SetCoroutine(this, () =>
                          {
                              if (beforePetI == DataManager.Instance.curPetI)
                              {
                                  SwitchPower();
                              }
                          }, 1.5f, false);
                          }));
                      });
                  }
              }, true);
           };
            func();
        }
        // Written on every click, whether or not a purchase was started.
        Logment.Instance.SetPageLog(false, "宠物界面", "一键满级", Singleton<UIManager>.mInstance.beforePanelName);
    }

    public void OnclickDraw()
    {
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelDraw);
    }

    public void OnclickVip()
    {
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGift);
        Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGift).GetComponent<PanelGift>().Init((int)Gift.Exciting);
    }

    public GameObject gObjCoin;
    public GameObject gObjFragment;
    public GameObject gObjDiamond;
    public Text textCoin;
    public Text textFragment;
    public Text textDiamond;
    public Text textHaveFragment;
    public Text textLevelUp;

    Pet_Data petData;
    /// <summary>
    /// Refreshes every label and group from the saved level and the config row
    /// petConfigData[curPetI][level]. Each pet's rows must reach index 20, because a maxed pet
    /// still reads its row here.
    /// </summary>
    public void UpdateDisplay()
    {
        forItemId = DataManager.Instance.GetPetItemId(DataManager.Instance.curPetI);
        // The fragment case is checked first, so it wins over the coin and diamond cases. Level 4,
        // 9, 14 or 19 costs fragments, level 3 costs coins and level 12 costs diamonds.
        if (DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel % 5 == 4)
        {
            gObjCoin.SetActive(false);
            gObjFragment.SetActive(true);
            gObjDiamond.SetActive(false);
            textLevelUp.text = "进 阶";
        }
        else if (DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel < 10)
        {
            gObjCoin.SetActive(true);
            gObjFragment.SetActive(false);
            gObjDiamond.SetActive(false);
            textLevelUp.text = "升 级";
        }
        else
        {
            gObjCoin.SetActive(false);
            gObjFragment.SetActive(false);
            gObjDiamond.SetActive(true);
            textLevelUp.text = "升 级";
        }

        petData = ConfigData.Instance().petConfigData[DataManager.Instance.curPetI][DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel];
        textFragment.text = "/" + petData.costFragment;
        textCoin.text = petData.costCoin.ToString();
        textDiamond.text = petData.costDiamond.ToString();
        textHaveFragment.text = Payment.Instance.GetItem(DataManager.Instance.GetFragmentId(DataManager.Instance.curPetI)).Count.ToString();
        textName.text = string.Format("{0}", ConfigData.Instance().petConfigData[DataManager.Instance.curPetI][DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel].name);
        textLevel.text = string.Format("等级:{0}", DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel);
        prosperity.UpdataPetProsperity(DataManager.Instance.curPetI);
        imgPortrait.sprite = spPortrait[DataManager.Instance.curPetI];
        if (DataManager.Instance.curPetI == 0 || DataManager.Instance.curPetI == 1)
        {
            imgSab.sprite = spSab[1];
        }
        else
        {
            imgSab.sprite = spSab[2];
        }

        // These are the same ownership and cap checks as in Start, applied in the same order.
        if (DataManager.Instance._savePets[DataManager.Instance.curPetI].isHave)
        {
            gObjNotBuy.SetActive(false);
            gObjNotMax.SetActive(true);
        }
        else
        {
            gObjNotBuy.SetActive(true);
            gObjNotMax.SetActive(false);
        }
        if (DataManager.Instance._savePets[DataManager.Instance.curPetI].petLevel == 20)
        {
            gObjNotBuy.SetActive(false);
            gObjNotMax.SetActive(false);
        }
        // A buyCostType of 1 shows a diamond price, and 2 shows a money price truncated to whole
        // units. Any other value leaves these objects as they were.
        if (petData.buyCostType == 1)
        {
            ygObj.gameObject.SetActive(true);
            ksObj.gameObject.SetActive(false);
            rmbBuyTf.gameObject.SetActive(false);
            diamondBuyTf.gameObject.SetActive(true);
            textDiamondBuy.text = string.Format("{0}", Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPetItemId(DataManager.Instance.curPetI), 1, DealPayReason.InappShop, false).priceInDiamond);
        }
        else if (petData.buyCostType == 2)
        {
            // ShowBtUI picks which of the two groups is visible. Both price texts are filled, so
            // either group is ready.
            ygObj.gameObject.SetActive(!DataManager.Instance.ShowBtUI);
            ksObj.gameObject.SetActive(DataManager.Instance.ShowBtUI);
            rmbBuyTf.gameObject.SetActive(true);
            diamondBuyTf.gameObject.SetActive(false);
            textRMB.text = string.Format("{0}元", (int)Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPetItemId(DataManager.Instance.curPetI), 1, DealPayReason.InappShop, false).priceInRMB);
            ksRMBText.text = string.Format("{0}元", (int)Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPetItemId(DataManager.Instance.curPetI), 1, DealPayReason.InappShop, false).priceInRMB);
        }
    }

    public void SwitchPower()
    {

        // Jumping to the old target first means an interrupted count restarts from where it was
        // heading, not from a half-way value.
        powerNumNow = powerNum;
        powerBefore = powerNum;

        if (DataManager.Instance._savePets[DataManager.Instance.curPetI].isHave)
        {
            DataManager.Instance.GetPower();
            powerNum = DataManager.fighterPower[DataManager.Instance.curPlayerI];
        }
        else
        {
            // For a pet that is not yet owned, isHave is set only for the GetPower call and then
            // restored. The readout therefore previews the power the pet would give once bought,
            // without changing ownership.
            DataManager.Instance._savePets[DataManager.Instance.curPetI].isHave = true;
            DataManager.Instance.GetPower();
            powerNum = DataManager.fighterPower[DataManager.Instance.curPlayerI];
            DataManager.Instance._savePets[DataManager.Instance.curPetI].isHave = false;
        }

        // When the power is unchanged, no count starts and the arrows keep their last state.
        if (powerNum != powerNumNow)
        {
            if (changingPower != null)
            {
                StopCoroutine(changingPower);
            }
            changingPower = StartCoroutine(ChangingPower());
        }
    }

    IEnumerator ChangingPower()
    {
        if (powerNum > powerNumNow)
        {
            objUpPower.SetActive(true);
            objDownPower.SetActive(false);
        }
        else if (powerNum < powerNumNow)
        {
            objUpPower.SetActive(false);
            objDownPower.SetActive(true);
        }
        gObjFight.SetActive(true);
        Tool.SetCoroutine(this, () =>
        {
            gObjFight.SetActive(false);
        }, 1.7f, false);
        // The step spreads the difference over the frames expected in 0.7 seconds at the current
        // frame time. For example, 600 more power at a deltaTime of 1/60 gives 600 / 42 = 14 per
        // frame.
        int add = (int)((powerNum - powerNumNow) / (0.7f / Time.deltaTime));
        // Steps from -2 to 2 become 3 or -3 in the direction of the change. A step of 0 would
        // never reach the target, and tiny steps would crawl.
        if (add <= 2 && add >= -2)
        {
            add = (powerNum - powerNumNow) > 0 ? 3 : -3;
        }
        while (powerNumNow != powerNum)
        {
            // A negative product means this step would pass the target, so the step is cut to the
            // exact remainder. For example, at 98 heading toward 100 with a step of 3, the product
            // is 2 times -1, which is negative, so the step becomes 2. The long cast keeps the
            // product from overflowing int.
            if ((long)(powerNum - powerNumNow) * (powerNum - (add + powerNumNow)) < 0)
            {
                add = powerNum - powerNumNow;
            }
            powerNumNow += add;
            UpdatePower();
            // One step per frame, so the count takes roughly 0.7 seconds plus the frames at the
            // minimum step.
            yield return null;
        }
    }

    /// <summary>
    /// Digit images, least significant first. There are six of them, matching the 999999 clamp.
    /// </summary>
    public Image[] imgFightNum;
    public GameObject objUpPower;
    public GameObject objDownPower;

    void UpdatePower()
    {
        // The shown value is clamped, not powerNumNow, so a count to a larger target still ends.
        int shownNum = powerNumNow;
        if (shownNum > 999999)
        {
            shownNum = 999999;
        }
        else if (shownNum < 0)
        {
            shownNum = 0;
        }

        // All six images are hidden first, so a shorter number leaves no stale digits from a
        // longer one.
        for (int i = 0; i < 6; i++)
        {
            imgFightNum[i].gameObject.SetActive(false);
        }

        // Log10 gives the digit count. For example, 4072 gives 3.6, so four images show 2, 7, 0
        // and 4 from index 0 up, each digit taken as the number divided by 10^i, modulo 10.
        for (int i = 0; i < (int)Mathf.Log10(shownNum) + 1; i++)
        {
            imgFightNum[i].gameObject.SetActive(true);
            imgFightNum[i].overrideSprite = panelSelectPet.spriteNum[(shownNum / (int)Mathf.Pow(10, i)) % 10];
        }
    }
}
