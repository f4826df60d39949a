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
        public string amount;
        public string titleIcon;
        public string desIcon;
        public string handlerName;
        public int weight;
    }

    public static class TDSkillTable
    {
        public static List<TDSkill> dataList;
        public static int count;
        public static TDSkill GetData(int id) { return TDTableLoader.Find(dataList, id); }
    }

    public static class TDAttributeTable
    {
        public static List<TDAttribute> dataList;
        public static int count;
        public static TDAttribute GetData(int id) { return TDTableLoader.Find(dataList, id); }
    }

    public static class TDAutoStrengthTable
    {
        public static List<TDAutoStrength> dataList;
        public static int count;
        public static TDAutoStrength GetData(int id) { return TDTableLoader.Find(dataList, id); }
    }

    public static class TDManualStrengthTable
    {
        public static List<TDManualStrength> dataList;
        public static int count;
        public static TDManualStrength GetData(int id) { return TDTableLoader.Find(dataList, id); }
    }

    public static class TDValueTable
    {
        public static List<TDValue> dataList;
        public static int count;
        public static TDValue GetData(int id) { return TDTableLoader.Find(dataList, id); }
    }

    public static class TDGardenTable
    {
        public static List<TDGarden> dataList;
        public static int count;
        public static TDGarden GetData(int id) { return TDTableLoader.Find(dataList, id); }
    }

    public static class TDGroundTable
    {
        public static List<TDGround> dataList;
        public static int count;
        public static TDGround GetData(int id) { return TDTableLoader.Find(dataList, id); }
    }

    public static class TDMissionTable
    {
        public static List<TDMission> dataList;
        public static int count;
        public static TDMission GetData(int id) { return TDTableLoader.Find(dataList, id); }
    }

    public static class TDMowerTable
    {
        public static List<TDMower> dataList;
        public static int count;
        public static TDMower GetData(int id) { return TDTableLoader.Find(dataList, id); }
    }

    public static class TDMyAchievementTable
    {
        public static List<TDMyAchievement> dataList;
        public static int count;
        public static TDMyAchievement GetData(int id) { return TDTableLoader.Find(dataList, id); }
    }

    public static class TDSkinItemTable
    {
        public static List<TDSkinItem> dataList;
        public static int count;
        public static TDSkinItem GetData(int id) { return TDTableLoader.Find(dataList, id); }
    }

    public static class TDWeaponTable
    {
        public static List<TDWeapon> dataList;
        public static int count;
        public static TDWeapon GetData(int id) { return TDTableLoader.Find(dataList, id); }
    }

    public static class TDWheelTable
    {
        public static List<TDWheel> dataList;
        public static int count;
        public static TDWheel GetData(int id) { return TDTableLoader.Find(dataList, id); }
    }

    /// <summary>
    /// The texts of the UI, by key. A key with no text gives the key itself.
    /// </summary>
    public static class TDLanguageTable
    {
        public static Dictionary<string, string> dataMap;

        public static string Get(string key)
        {
            string text;
            return dataMap.TryGetValue(key, out text) ? text : key;
        }
    }

    /// <summary>
    /// Reads every table from Resources/Config/TDXxx.json. Calling it again replaces the lists.
    /// </summary>
    public static class TDTableLoader
    {
        public static void LoadAll()
        {
            TDSkillTable.count = (TDSkillTable.dataList = Load<TDSkill>("TDSkill")).Count;
            TDAttributeTable.count = (TDAttributeTable.dataList = Load<TDAttribute>("TDAttribute")).Count;
            TDAutoStrengthTable.count = (TDAutoStrengthTable.dataList = Load<TDAutoStrength>("TDAutoStrength")).Count;
            TDManualStrengthTable.count = (TDManualStrengthTable.dataList = Load<TDManualStrength>("TDManualStrength")).Count;
            TDValueTable.count = (TDValueTable.dataList = Load<TDValue>("TDValue")).Count;
            TDGardenTable.count = (TDGardenTable.dataList = Load<TDGarden>("TDGarden")).Count;
            TDGroundTable.count = (TDGroundTable.dataList = Load<TDGround>("TDGround")).Count;
            TDMissionTable.count = (TDMissionTable.dataList = Load<TDMission>("TDMission")).Count;
            TDMowerTable.count = (TDMowerTable.dataList = Load<TDMower>("TDMower")).Count;
            TDMyAchievementTable.count = (TDMyAchievementTable.dataList = Load<TDMyAchievement>("TDMyAchievement")).Count;
            TDSkinItemTable.count = (TDSkinItemTable.dataList = Load<TDSkinItem>("TDSkinItem")).Count;
            TDWeaponTable.count = (TDWeaponTable.dataList = Load<TDWeapon>("TDWeapon")).Count;
            TDWheelTable.count = (TDWheelTable.dataList = Load<TDWheel>("TDWheel")).Count;
            TDLanguageTable.dataMap = JsonMapper.ToObject<Dictionary<string, string>>(ReadText("TDLanguage"));
        }

        private static List<T> Load<T>(string name)
        {
            return JsonMapper.ToObject<List<T>>(ReadText(name));
        }

        private static string ReadText(string name)
        {
            return (Resources.Load("Config/" + name) as TextAsset).text;
        }

        internal static T Find<T>(List<T> list, int id) where T : TDRow
        {
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].id == id)
                {
                    return list[i];
                }
            }
            return null;
        }
    }
}
