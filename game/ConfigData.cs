using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Config tables, read once from the JSON files in Resources/Config. Level tables are indexed
/// [index][level]; the row of a level holds the cost of the step to the next level.
/// </summary>
public class ConfigData
{
    private static ConfigData instance;

    public static ConfigData Instance()
    {
        if (instance == null)
        {
            instance = new ConfigData();
        }
        return instance;
    }

    public List<List<Hero_Data>> roleConfigData = new List<List<Hero_Data>>();
    public List<List<Pet_Data>> petConfigData = new List<List<Pet_Data>>();
    public List<List<HallowData>> hallowConfigData = new List<List<HallowData>>();
    /// <summary>[hero * 3 + weapon][stage][level]</summary>
    public List<List<List<Weapon_Data>>> equipConfigData = new List<List<List<Weapon_Data>>>();
    /// <summary>[chapter][chapter + 1]</summary>
    public List<Dictionary<int, StageProduce_Data>> levelProduceConfigData = new List<Dictionary<int, StageProduce_Data>>();
    /// <summary>The three star goals of each chapter.</summary>
    public List<LevelGoal[]> levelGoalConfigData = new List<LevelGoal[]>();
    /// <summary>Each chapter's own goal (what clears the level), apart from its three star goals.</summary>
    public List<LevelGoal[]> levelOwnGoalConfigData = new List<LevelGoal[]>();
    /// <summary>Power recommended for each chapter.</summary>
    public List<int> recommendPowerConfigData = new List<int>();
    /// <summary>Chapter-gated diamond unlock of each pet, null when the pet has none.</summary>
    public List<PetUnlockCondition> petUnlockConfigData = new List<PetUnlockCondition>();
    /// <summary>Gift pack contents: 0 silver VIP, 1 gold VIP, 2 all heroes, 3 pets, 4 first charge, 5 one percent, 6 SaiLuo.</summary>
    public List<itemGet>[] giftConfigData;

    private ConfigData()
    {
        HeroFile heroes = Load<HeroFile>("heroes");
        foreach (HeroEntry h in heroes.heroes)
        {
            List<Hero_Data> rows = new List<Hero_Data>();
            for (int lv = 0; lv <= heroes.levelLimit; lv++)
            {
                rows.Add(new Hero_Data { name = h.name, levelLimit = heroes.levelLimit, costCoin = heroes.costCoin[lv], costDaimond = heroes.costDaimond[lv], costCrystal = heroes.costCrystal[lv], power = h.power + h.powerAdd * (lv - 1) });
            }
            roleConfigData.Add(rows);
        }

        PetFile pets = Load<PetFile>("pets");
        foreach (PetEntry p in pets.pets)
        {
            List<Pet_Data> rows = new List<Pet_Data>();
            for (int lv = 0; lv <= pets.levelLimit; lv++)
            {
                rows.Add(new Pet_Data { name = p.name, levelLimit = pets.levelLimit, costCoin = pets.costCoin[lv], costDiamond = pets.costDiamond[lv], costFragment = pets.costFragment[lv], creatCostFragment = pets.creatCostFragment, buyCostType = p.buyCostType, power = p.power + p.powerAdd * (lv - 1) });
            }
            petConfigData.Add(rows);
            petUnlockConfigData.Add(p.unlockLevel > 0 ? new PetUnlockCondition { unlockLevel = p.unlockLevel, unlockDiamondNum = p.unlockDiamondNum } : null);
        }

        HallowFile hallows = Load<HallowFile>("hallows");
        // Rounded, so the bonus of a level is a whole percent (0.03 * 5 gives 0.15, not 0.1499999).
        System.Func<float, int, float> pct = (f, n) => (float)System.Math.Round(f * n, 4);
        for (int i = 0; i < hallows.hallows.Length; i++)
        {
            HallowData h = hallows.hallows[i];
            List<HallowData> rows = new List<HallowData>();
            for (int lv = 0; lv <= hallows.levelLimit; lv++)
            {
                rows.Add(new HallowData { name = h.name, id = i, levelLimit = hallows.levelLimit, costCoin = hallows.costCoin[lv], costDiamond = hallows.costDiamond[lv], lifeAddPercent = pct(h.lifeAddPercent, lv), critRateAddPercent = pct(h.critRateAddPercent, lv), atkAddPercent = pct(h.atkAddPercent, lv), critDamageAddPercent = pct(h.critDamageAddPercent, lv) });
            }
            hallowConfigData.Add(rows);
        }

        WeaponFile weapons = Load<WeaponFile>("weapons");
        for (int w = 0; w < roleConfigData.Count * weapons.weaponsPerRole; w++)
        {
            List<List<Weapon_Data>> stages = new List<List<Weapon_Data>>();
            foreach (int limit in weapons.stageLevelLimit)
            {
                List<Weapon_Data> rows = new List<Weapon_Data>();
                for (int lv = 0; lv <= weapons.stageLevelLimit[weapons.stageLevelLimit.Length - 1]; lv++)
                {
                    rows.Add(new Weapon_Data { levelLimit = limit });
                }
                stages.Add(rows);
            }
            equipConfigData.Add(stages);
        }

        ChapterEntry[] chapters = Load<ChapterEntry[]>("chapters");
        for (int c = 0; c < chapters.Length; c++)
        {
            Dictionary<int, StageProduce_Data> produce = new Dictionary<int, StageProduce_Data>();
            produce[c + 1] = new StageProduce_Data { produces = chapters[c].produces, produces2 = chapters[c].produces2 };
            levelProduceConfigData.Add(produce);
            levelGoalConfigData.Add(chapters[c].goals);
            levelOwnGoalConfigData.Add(chapters[c].goal);
            recommendPowerConfigData.Add(chapters[c].recommendPower);
        }

        giftConfigData = Load<List<itemGet>[]>("gifts");
    }

    private static T Load<T>(string name)
    {
        return JsonMapper.ToObject<T>(Resources.Load<TextAsset>("Config/" + name).text);
    }

    private class HeroEntry { public string name; public int power; public int powerAdd; }
    private class HeroFile { public int levelLimit; public int[] costCoin; public int[] costDaimond; public int[] costCrystal; public HeroEntry[] heroes; }
    private class PetEntry { public string name; public int buyCostType; public int power; public int powerAdd; public int unlockLevel; public int unlockDiamondNum; }
    private class PetFile { public int levelLimit; public int creatCostFragment; public int[] costCoin; public int[] costDiamond; public int[] costFragment; public PetEntry[] pets; }
    private class HallowFile { public int levelLimit; public int[] costCoin; public int[] costDiamond; public HallowData[] hallows; }
    private class WeaponFile { public int weaponsPerRole; public int[] stageLevelLimit; }
    private class ChapterEntry { public string produces; public string produces2; public int recommendPower; public LevelGoal[] goal; public LevelGoal[] goals; }
}

/// <summary>Hero row: the cap and the cost of the next level (coins below 10, diamonds from 10, crystals for each advance).</summary>
public class Hero_Data
{
    public string name;
    public int levelLimit;
    public int costCoin;
    public int costDaimond;
    public int costCrystal;
    public int power;
}

/// <summary>Pet row: the cap, the cost of the next level, the fragments to compose and the buy currency.</summary>
public class Pet_Data
{
    public string name;
    public int levelLimit;
    public int costCoin;
    public int costDiamond;
    public int costFragment;
    public int creatCostFragment;
    public int buyCostType;
    public int power;
}

/// <summary>Hallow row: the cap, the cost of the next level and the bonuses at this level (fractions).</summary>
public class HallowData
{
    public string name;
    public int id;
    public int levelLimit;
    public int costCoin;
    public int costDiamond;
    public float lifeAddPercent;
    public float critRateAddPercent;
    public float atkAddPercent;
    public float critDamageAddPercent;
}

/// <summary>Weapon row: the level cap of its stage.</summary>
public class Weapon_Data
{
    public int levelLimit;
}

/// <summary>Chapter drops: "itemId,0,min,maxExclusive,chance" entries split by ';' (first clear / replay and sweep).</summary>
public class StageProduce_Data
{
    public string produces;
    public string produces2;
}

/// <summary>A pet that unlocks for diamonds once a chapter is reached.</summary>
public class PetUnlockCondition
{
    public int unlockLevel;
    public int unlockDiamondNum;
}
