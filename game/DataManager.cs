using System;
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using UnityEngine;

/// <summary>
/// The player's saved progress. DataManager derives from it; SetSaveData writes exactly these
/// fields as one JSON string to PlayerPrefs. Currencies are not here: they are SDK items.
/// </summary>
public class SaveData
{
    public int curPlayerI = 0;
    public int curPetI = 0;
    public int lastSelectRole = 0;
    public int lastSelectPet = 0;
    /// <summary>Highest passed chapter, -1 = none.</summary>
    public int savePassChapterI = -1;
    public int selectChapterI = 0;
    public int selectPlanetI = 0;
    public int curSelectPlane = 0;
    /// <summary>Stars 0..3 per chapter.</summary>
    public int[] chapterStars = new int[30];
    /// <summary>Planet chest claimed, per planet.</summary>
    public bool[] receiveBox = new bool[6];
    public bool isPassStartCG = false;
    public bool isTeachLevelUp = false;
    public bool isVipby = false;
    public bool isVipzz = false;
    public bool isBuyQuanJueSeLiBao = false;
    public bool isAllPetBuy = false;
    public bool hasCharge = false;
    public bool isBuyOnePercent = false;
    /// <summary>"kind_index_extra" of the last one-key-max purchase (1 hero, 2 pet, 3 hallow, 4 weapon).</summary>
    public string RecordMax = "1_0_0";
    /// <summary>Control pad: 0 unset, 1 forward, 2 cross.</summary>
    public int controlKind = 0;
    public SavePlayer[] _savePlayers = new SavePlayer[5];
    public SavePet[] _savePets = new SavePet[5];
    public SaveHallow[] _saveHallows = new SaveHallow[5];

    public SaveData()
    {
        for (int i = 0; i < _savePlayers.Length; i++)
        {
            _savePlayers[i] = new SavePlayer { isHave = i == 0 };
        }
        for (int i = 0; i < _savePets.Length; i++)
        {
            _savePets[i] = new SavePet();
        }
        for (int i = 0; i < _saveHallows.Length; i++)
        {
            _saveHallows[i] = new SaveHallow();
        }
    }
}

public class SavePlayer
{
    public bool isHave;
    public bool isUse;
    public int level = 1;
    public int stageI = 1;
    public int weaponI = 0;
    public SaveWeapon[] saveWeapons = { new SaveWeapon { isHave = true }, new SaveWeapon(), new SaveWeapon() };
}

public class SaveWeapon
{
    public bool isHave;
    public int weaponStageI = 0;
    public int weaponLevel = 1;
}

public class SavePet
{
    public bool isHave;
    public int petLevel = 1;
    public int petStageI = 1;
}

public class SaveHallow
{
    public bool isHave;
    public int hallowLevel = 1;
}

/// <summary>
/// Game data: the save (base class), session state, switches, and the helpers that grant items,
/// unlock chapters, compute power and drive the tutorial hints.
/// </summary>
public class DataManager : SaveData
{
    private const string SaveKey = "DataManagerSave";
    private static DataManager instance;

    public static DataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DataManager();
                string json = PlayerPrefs.GetString(SaveKey, string.Empty);
                if (!string.IsNullOrEmpty(json))
                {
                    Copy(JsonMapper.ToObject<SaveData>(json), instance);
                }
            }
            return instance;
        }
    }

    /// <summary>Combat power per hero, filled by GetPower.</summary>
    public static int[] fighterPower = new int[5];

    /// <summary>Index of the last chapter.</summary>
    public int ChapterMaxNum = 29;

    // Session state.
    public bool hadPassChapter;
    public bool isShowOnLine;
    public bool loginChannelSuccess;
    public float gameStartTm;
    public float passGameUseTime;
    public int coinsGetInGame;

    // Switches for which offers and layouts the game shows.
    public bool isCanChapterBuy = true;
    public bool isTwoRoleChoose = true;
    public bool isThreePetChoose = false;
    public bool isOneRoleGift = true;
    public bool isFourRoleGift = true;
    public bool isTwoPetGift = true;
    public bool isCGGift = false;
    /// <summary>The validated purchase layout: the server switch ShowBtUI, forced on some channels.</summary>
    public bool ShowBtUI { get { return LAldenia.Instance.UseValidateUI(); } }
    public bool IsSpecialUser = false;
    public bool isHideMonth = false;
    /// <summary>Coin and diamond buys ask first: the server switch isShowCostConfirm.</summary>
    public bool isShowSecondPopup { get { return LBaseData.isNeedCurrencyConfirm; } }

    public PanelShowTips panelShowTips = new PanelShowTips();

    public event Action monthDel;
    public event Action monthDelForGold;
    public event Action monthDelForDiamond;

    private GameObject fingerTip;

    public List<itemGet>[] giftDataConfig { get { return ConfigData.Instance().giftConfigData; } }

    public ResourcePool UIPool { get { return ResourcePool.Instance; } }

    public int curReviveNum { get { return LevelManger.Instance.curReviveNum; } }

    private static void Copy(SaveData from, SaveData to)
    {
        foreach (FieldInfo f in typeof(SaveData).GetFields())
        {
            f.SetValue(to, f.GetValue(from));
        }
    }

    public void SetSaveData()
    {
        SaveData data = new SaveData();
        Copy(this, data);
        PlayerPrefs.SetString(SaveKey, JsonMapper.ToJson(data));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Power of every hero: hero row + current pet row, raised by the bonuses of owned hallows.
    /// </summary>
    public void GetPower()
    {
        ConfigData config = ConfigData.Instance();
        float bonus = 0;
        for (int i = 0; i < _saveHallows.Length; i++)
        {
            if (_saveHallows[i].isHave)
            {
                HallowData h = config.hallowConfigData[i][_saveHallows[i].hallowLevel];
                bonus += h.lifeAddPercent + h.critRateAddPercent + h.atkAddPercent + h.critDamageAddPercent;
            }
        }
        int petPower = _savePets[curPetI].isHave ? config.petConfigData[curPetI][_savePets[curPetI].petLevel].power : 0;
        for (int i = 0; i < _savePlayers.Length; i++)
        {
            fighterPower[i] = (int)((config.roleConfigData[i][_savePlayers[i].level].power + petPower) * (1 + bonus));
        }
    }

    /// <summary>
    /// Grants a reward line: hero, pet and hallow items unlock their record, energy goes to the
    /// energy manager, everything else is added to the SDK items.
    /// </summary>
    public void AddGameItem(ItemIdEnum item, int count)
    {
        if (Unlock((int)item))
        {
            return;
        }
        if (item == ItemIdEnum.TiLi)
        {
            EnargyManager.self.AddEnargy(count);
            return;
        }
        Payment.Instance.AddItem(item, count);
    }

    /// <summary>
    /// Applies an item change the SDK already counted (server rewards): unlock items unlock their
    /// record and energy goes to the energy manager, which keeps its own count.
    /// </summary>
    public void ChangeItemCount(int itemId, int count)
    {
        if (itemId == (int)ItemIdEnum.TiLi)
        {
            EnargyManager.self.AddEnargy(count);
        }
        else if (count > 0)
        {
            Unlock(itemId);
        }
    }

    /// <summary>
    /// Marks the hero, pet or hallow of an unlock item as owned and saves; false for other items.
    /// </summary>
    private bool Unlock(int itemId)
    {
        int hero = itemId - (int)ItemIdEnum.JueSe0;
        int pet = itemId - (int)ItemIdEnum.ChongWu0;
        int hallow = itemId - (int)ItemIdEnum.ShengQi0;
        if (hero >= 0 && hero < _savePlayers.Length)
        {
            _savePlayers[hero].isHave = true;
        }
        else if (pet >= 0 && pet < _savePets.Length)
        {
            _savePets[pet].isHave = true;
        }
        else if (hallow >= 0 && hallow < _saveHallows.Length)
        {
            _saveHallows[hallow].isHave = true;
        }
        else
        {
            return false;
        }
        SetSaveData();
        return true;
    }

    /// <summary>
    /// Opens every chapter up to and including the one after chapterIndex.
    /// </summary>
    public void AllUnLock(int chapterIndex)
    {
        if (chapterIndex > savePassChapterI)
        {
            savePassChapterI = Math.Min(chapterIndex, ChapterMaxNum);
        }
    }

    public void AwardGetShow(List<itemGet> items)
    {
        UIManager.Instance.OpenUI(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().InitGetNewObj(items.ToArray());
    }

    public bool isBuyAllPet()
    {
        return isAllPetBuy || (_savePets[0].isHave && _savePets[1].isHave && _savePets[2].isHave);
    }

    public ItemIdEnum GetPlayerItemId(int hero)
    {
        return ItemIdEnum.JueSe0 + hero;
    }

    public ItemIdEnum GetPetItemId(int pet)
    {
        return ItemIdEnum.ChongWu0 + pet;
    }

    public ItemIdEnum GetHolyItemId(int hallowId)
    {
        return ItemIdEnum.ShengQi0 + hallowId;
    }

    public ItemIdEnum GetFragmentId(int pet)
    {
        return ItemIdEnum.DianZiGeMoLaSuiPian + pet;
    }

    public PetUnlockCondition GetPetConditionUnlock(int pet)
    {
        return ConfigData.Instance().petUnlockConfigData[pet];
    }

    /// <summary>
    /// Records where the taught object sits, then lifts it into the tutorial overlay.
    /// </summary>
    public void SetStartTeach(TeachStep step)
    {
        step.OriginalParentTF = step.TeachTF.parent;
        int index = step.TeachTF.GetSiblingIndex();
        step.OriginalTopTF = index > 0 && step.OriginalParentTF != null ? step.OriginalParentTF.GetChild(index - 1) : null;
        UIManager.Instance.OpenUI(EnumUIType.PanelTutorial).GetComponent<PanelTutorial>().SetStartTeach(step);
    }

    public void SetEndTeach()
    {
        GameObject go = UIManager.Instance.GetUIObject(EnumUIType.PanelTutorial);
        if (go != null)
        {
            go.GetComponent<PanelTutorial>().SetEndTeach();
        }
    }

    /// <summary>
    /// Shows the finger hint overlay (prefab UI/PanelTip) for tip.
    /// </summary>
    public void ShowFinger(TipInfo tip)
    {
        if (fingerTip == null)
        {
            fingerTip = UnityEngine.Object.Instantiate(Resources.Load("UI/PanelTip")) as GameObject;
            UnityEngine.Object.DontDestroyOnLoad(fingerTip);
        }
        fingerTip.SetActive(true);
        fingerTip.GetComponent<PanelTip>().Init(tip.isShowLight, tip.lightPos, tip.isShowTip, tip.tip, tip.tipPos, tip.isHideAuto, tip.hideTime);
    }

    public void HideFinger()
    {
        if (fingerTip != null)
        {
            fingerTip.SetActive(false);
        }
    }

    public void CallMonthDel()
    {
        if (monthDel != null)
        {
            monthDel();
        }
    }

    public void CallMonthDelForGold()
    {
        if (monthDelForGold != null)
        {
            monthDelForGold();
        }
    }

    public void CallMonthDelForDiamond()
    {
        if (monthDelForDiamond != null)
        {
            monthDelForDiamond();
        }
    }
}
