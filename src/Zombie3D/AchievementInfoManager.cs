/*
 * Builds one AchievementGroup per config entry and keeps them by type. The other calls see an
 * empty set until Init fills it. JudgeAchievement reads each type's current value from GameState,
 * DynamicData or SignManager and lets the group mark its tier reached. GetAchieveGatherDic judges
 * first, so its caller gets fresh flags.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// Achievement tiers per AchievementType from Config/Achievements, with their progress kept in
    /// PlayerPrefs. Values are counted as AchievementPanel shows them.
    /// </summary>
    public class AchievementInfoManager : Singleton<AchievementInfoManager>
    {
        Dictionary<AchievementType, AchievementGroup> achieveDic = new Dictionary<AchievementType, AchievementGroup>();

        /// <summary>
        /// Config: { "AchievementType name": { "desc": "...{0}...", "tiers": [ { "goal": n, "reward": cash } ] } }
        /// </summary>
        public void Init()
        {
            // Clearing first lets a repeated Init reload, instead of failing on duplicate keys in
            // Add.
            achieveDic.Clear();
            JsonData config = JsonMapper.ToObject(Resources.Load<TextAsset>("Config/Achievements").text);
            foreach (string key in config.Keys)
            {
                AchievementGroup group = new AchievementGroup();
                // Each key must be an AchievementType name; Enum.Parse throws otherwise.
                group.type = (AchievementType)Enum.Parse(typeof(AchievementType), key);
                group.desc = (string)config[key]["desc"];
                JsonData tiers = config[key]["tiers"];
                // Tiers keep their file order, which curIndex indexes.
                for (int i = 0; i < tiers.Count; i++)
                {
                    AchievementItem item = new AchievementItem();
                    item.goal = (int)tiers[i]["goal"];
                    item.reward = (int)tiers[i]["reward"];
                    group.items.Add(item);
                }
                // Load comes after the tiers are added, since isReceive is computed from nextItem.
                group.Load();
                achieveDic.Add(group.type, group);
            }
        }

        public void JudgeAchievement()
        {
            foreach (AchievementGroup group in achieveDic.Values)
            {
                group.Judge(GetValue(group.type));
            }
        }

        /// <summary>
        /// True when a reached tier waits for its reward.
        /// </summary>
        public bool IsAchievementComplete()
        {
            foreach (AchievementGroup group in achieveDic.Values)
            {
                // Returns on the first group whose reached tier is unpaid; it reads the flags as
                // last judged and does not judge by itself.
                if (group.isComplete && !group.isReceive)
                {
                    return true;
                }
            }
            return false;
        }

        public Dictionary<AchievementType, AchievementGroup> GetAchieveGatherDic()
        {
            JudgeAchievement();
            // The manager's own dictionary is returned, not a copy.
            return achieveDic;
        }

        int GetValue(AchievementType type)
        {
            GameState gameState = GameApp.GetInstance().GetGameState();
            int num = 0;
            switch (type)
            {
                case AchievementType.Achievement_GetCoin:
                    // Cash and Diamond are read as they stand when judged, so spending lowers the
                    // value.
                    num = gameState.Cash;
                    break;
                case AchievementType.Achievement_GetDiamond:
                    num = gameState.Diamond;
                    break;
                case AchievementType.Achievement_KillZombie:
                    // Kill and head-shot counts are GameState's lifetime totals, read through
                    // DynamicData.
                    num = Singleton<DynamicData>.Instance.totalKillNum;
                    break;
                case AchievementType.Achievement_LoginCount:
                    num = SignManager.Instance.LoginDayNum;
                    break;
                case AchievementType.Achievement_HighestLevel:
                    num = gameState.GetCompleteLevelNum();
                    break;
                case AchievementType.Achievement_OwnGuns:
                    foreach (Weapon weapon in gameState.GetWeapons())
                    {
                        num += weapon.Exist == WeaponExistState.Owned ? 1 : 0;
                    }
                    break;
                case AchievementType.Achievement_UpgradeGunCount:
                    foreach (Weapon weapon in gameState.GetWeapons())
                    {
                        // Sums all four upgrade levels of every weapon: levels 2, 1, 0 and 3 on
                        // one gun add 6.
                        num += weapon.AccuracyLevel + weapon.DamageLevel + weapon.ReloadLevel + weapon.ChargerLevel;
                    }
                    break;
                case AchievementType.Achievement_HeadShotCount:
                    num = Singleton<DynamicData>.Instance.totalHeadShotNum;
                    break;
            }
            return num;
        }
    }
}
