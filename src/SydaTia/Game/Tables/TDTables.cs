/*
 * Loads the game's data tables from JSON text assets into static lists and looks rows up by id.
 * LoadAll reads one file per row class, named after that class, and then the language map; until
 * it runs, every list and the map are null. The TDXxxTable classes add nothing but a name. Static
 * fields of a generic class belong to each closed type, so TDSkillTable.dataList is the same list
 * as TDTable<TDSkill>.dataList, and each row type keeps its own list.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Base of every table row: rows are looked up by id.
    /// </summary>
    public class TDRow
    {
        public int id;
    }

    public class TDSkill : TDRow
    {
        public string skillName;
        public int coldTime;
        public int duration;
    }

    public class TDAttribute : TDRow
    {
        public int unlockMission;
    }

    public class TDAutoStrength : TDRow
    {
        public string cost;
        public string dsc;
        public int ground;
        /// <summary>
        /// Text rather than a number: Shooter turns it into a BigInteger for the shot power.
        /// </summary>
        public string strength;
    }

    public class TDManualStrength : TDRow
    {
        public string cost;
        public string dsc;
        public int ground;
        public string strength;
    }

    public class TDValue : TDRow
    {
        public string cost;
        public string dsc;
        public int ground;
        public string value;
    }

    public class TDGarden : TDRow
    {
        public string cost;
        public string value;
        public string dsc_Revenue;
    }

    public class TDGround : TDRow
    {
        public string uI;
        public string dsc;
        public string unlockCost;
    }

    public class TDMission : TDRow
    {
        public int pliesNumber;
        public string grassStrength;
    }

    public class TDMower : TDRow
    {
        public int unlockCost;
        public string iconid;
    }

    public class TDMyAchievement : TDRow
    {
        public long topLevel;
        public List<int> RequirementList;
        public List<int> RewardList;
    }

    public class TDSkinItem : TDRow
    {
        public string name;
        public string icon;
        public string unlockInit;
    }

    public class TDWeapon : TDRow
    {
        public int type;
        public int aDNum;
        public int unlockStart;
        public string skillImgName;
        public string languageId;
    }

    public class TDWheel : TDRow
    {
        /// <summary>
        /// Text: GetRewardAmountStr returns it as it is, except for rows whose handlerName is
        /// "CoinHandler", where it becomes a BigInteger multiplied by the base coin.
        /// </summary>
        public string amount;
        public string titleIcon;
        public string desIcon;
        public string handlerName;
        /// <summary>
        /// Relative chance: GetRandomRewardId sums every weight, draws below the sum and walks the
        /// rows in list order, so a row with weight 0 is always skipped.
        /// </summary>
        public int weight;
    }

    /// <summary>
    /// A table: its rows, read from Resources/Config/TDXxx.json, and a lookup by id.
    /// </summary>
    public class TDTable<T> where T : TDRow
    {
        /// <summary>
        /// Null before Load; Load assigns a new list, so loading again replaces the rows instead of
        /// adding to them.
        /// </summary>
        public static List<T> dataList;

        public static int count
        {
            get { return dataList.Count; }
        }

        public static T GetData(int id)
        {
            // Walks the list in order and gives the first row with the id, so of duplicate ids
            // only the earliest counts; an absent id gives null.
            return dataList.Find(row => row.id == id);
        }

        internal static void Load()
        {
            // The file name is the row type's name, e.g. TDTable<TDWheel> reads Config/TDWheel,
            // and its JSON must be an array with one object per row.
            dataList = JsonMapper.ToObject<List<T>>(TDTableLoader.ReadText(typeof(T).Name));
        }
    }

    public class TDSkillTable : TDTable<TDSkill>
    {
    }

    public class TDAttributeTable : TDTable<TDAttribute>
    {
    }

    public class TDAutoStrengthTable : TDTable<TDAutoStrength>
    {
    }

    public class TDManualStrengthTable : TDTable<TDManualStrength>
    {
    }

    public class TDValueTable : TDTable<TDValue>
    {
    }

    public class TDGardenTable : TDTable<TDGarden>
    {
    }

    public class TDGroundTable : TDTable<TDGround>
    {
    }

    public class TDMissionTable : TDTable<TDMission>
    {
    }

    public class TDMowerTable : TDTable<TDMower>
    {
    }

    public class TDMyAchievementTable : TDTable<TDMyAchievement>
    {
    }

    public class TDSkinItemTable : TDTable<TDSkinItem>
    {
    }

    public class TDWeaponTable : TDTable<TDWeapon>
    {
    }

    public class TDWheelTable : TDTable<TDWheel>
    {
    }

    /// <summary>
    /// The texts of the UI, by key.
    /// </summary>
    public static class TDLanguageTable
    {
        public static Dictionary<string, string> dataMap;

        public static string Get(string key)
        {
            // A key missing from the map throws KeyNotFoundException rather than giving null.
            return dataMap[key];
        }
    }

    /// <summary>
    /// Reads every table. Calling it again replaces the lists.
    /// </summary>
    public static class TDTableLoader
    {
        public static void LoadAll()
        {
            TDSkillTable.Load();
            TDAttributeTable.Load();
            TDAutoStrengthTable.Load();
            TDManualStrengthTable.Load();
            TDValueTable.Load();
            TDGardenTable.Load();
            TDGroundTable.Load();
            TDMissionTable.Load();
            TDMowerTable.Load();
            TDMyAchievementTable.Load();
            TDSkinItemTable.Load();
            TDWeaponTable.Load();
            TDWheelTable.Load();
            // The language file is one JSON object mapping keys to texts rather than an array of
            // rows, so it is read here and not through TDTable.
            TDLanguageTable.dataMap = JsonMapper.ToObject<Dictionary<string, string>>(ReadText("TDLanguage"));
        }

        internal static string ReadText(string name)
        {
            // The path is relative to a Resources folder and has no extension; the as cast gives
            // null for an asset that is not a TextAsset.
            return (Resources.Load("Config/" + name) as TextAsset).text;
        }
    }
}
