using System.Collections.Generic;
using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// The player's save. Its public fields are what GameApp writes as JSON; the weapons, level rows
    /// and arena rewards are joined to it from the configs by Init after every load.
    /// </summary>
    public class GameState
    {
        public int Cash;
        public int Diamond;
        public List<WeaponRecord> weaponRecords = new List<WeaponRecord>();
        public int[] rectToWeaponMap = new int[] { -1, -1 };
        public int LevelNum = 1;
        public int completeLevelNum;
        public int lotteryTimes;
        public int giftPush = 3;
        public int endlessModeScore;
        public int endlessModeCompleteWave;
        public int endlessModeGotWave;
        public int totalKillNum;
        public int totalHeadShotNum;
        /// <summary>
        /// The amount the player is short of, for the need-buy popup.
        /// </summary>
        public int needGot;

        private List<Weapon> weapons = new List<Weapon>();
        private List<LevelCfg> levels;
        private List<ArenaRewardInGame> arenaRewards;
        private NoneParamDelegate onCashChanged;

        /// <summary>
        /// Makes one Weapon per config, with its saved record or a new one owned as startEquip says.
        /// </summary>
        public void Init(List<WeaponConfig> weaponConfigs, List<LevelCfg> levelConfigs, List<ArenaRewardInGame> arenaRewardConfigs)
        {
            levels = levelConfigs;
            arenaRewards = arenaRewardConfigs;
            weapons.Clear();
            foreach (WeaponConfig conf in weaponConfigs)
            {
                WeaponRecord record = weaponRecords.Find(r => r.name == conf.name);
                if (record == null)
                {
                    record = new WeaponRecord { name = conf.name, exist = conf.startEquip };
                    weaponRecords.Add(record);
                }
                weapons.Add(new Weapon(conf, record));
            }
        }

        public List<Weapon> GetWeapons()
        {
            return weapons;
        }

        public Weapon GetWeaponByName(string name)
        {
            return weapons.Find(w => w.Name == name);
        }

        /// <summary>
        /// The two equip slots as indices into GetWeapons(), -1 when empty. Callers write into it.
        /// </summary>
        public int[] GetRectToWeaponMap()
        {
            return rectToWeaponMap;
        }

        public bool Alert_cash(int delta)
        {
            if (Cash + delta < 0)
            {
                return false;
            }
            Cash += delta;
            if (onCashChanged != null)
            {
                onCashChanged();
            }
            return true;
        }

        public bool Alert_diamond(int delta)
        {
            if (Diamond + delta < 0)
            {
                return false;
            }
            Diamond += delta;
            return true;
        }

        public void RegisterCashNum(NoneParamDelegate callBack)
        {
            onCashChanged += callBack;
        }

        public void RemoveCashNum(NoneParamDelegate callBack)
        {
            onCashChanged -= callBack;
        }

        /// <summary>
        /// Raises by one level the stat whose delta is not zero, paying price (cash when positive,
        /// diamonds when negative). False at max level or when short of money.
        /// </summary>
        public bool UpgradeWeapon(Weapon w, float dDamage, float dFrequency, float dAccuracy, float dReload, int dCharger, int price)
        {
            if (dDamage != 0)
            {
                if (w.IsMaxLevelDamage() || !Pay(price)) return false;
                w.DamageLevel++;
            }
            else if (dFrequency != 0)
            {
                if (w.IsMaxLevelCD() || !Pay(price)) return false;
                w.FrequencyLevel++;
            }
            else if (dAccuracy != 0)
            {
                if (w.IsMaxLevelAccuracy() || !Pay(price)) return false;
                w.AccuracyLevel++;
            }
            else if (dReload != 0)
            {
                if (w.IsMaxLevelReload() || !Pay(price)) return false;
                w.ReloadLevel++;
            }
            else if (dCharger != 0)
            {
                if (w.isMaxLevelCharger() || !Pay(price)) return false;
                w.ChargerLevel++;
            }
            else
            {
                return false;
            }
            return true;
        }

        private bool Pay(int price)
        {
            return price > 0 ? Alert_cash(-price) : Alert_diamond(price);
        }

        public int GetMaxLevelID()
        {
            return LevelNum;
        }

        public int GetCompleteLevelNum()
        {
            return completeLevelNum;
        }

        /// <summary>
        /// The row of that level id with its state: PASSED, UNLOCK up to the max level, else LOCKED.
        /// Null for an id without a row.
        /// </summary>
        public LevelCfg GetLevelData(int levelID)
        {
            LevelCfg level = levels.Find(l => l.levelID == levelID);
            if (level != null)
            {
                level.state = levelID <= completeLevelNum ? LevelState.PASSED
                    : levelID <= LevelNum ? LevelState.UNLOCK : LevelState.LOCKED;
            }
            return level;
        }

        /// <summary>
        /// Passing the max level unlocks the next one; reaching level 4, 6 or 8 flags the mode it
        /// unlocks as new for the level page.
        /// </summary>
        public void PassLevel(int levelID)
        {
            if (levelID != LevelNum || levelID <= completeLevelNum)
            {
                return;
            }
            completeLevelNum = levelID;
            if (LevelNum >= levels.Count)
            {
                return;
            }
            LevelNum++;
            int newMode = LevelNum == 4 ? (int)GameMode.REWARD : LevelNum == 6 ? (int)GameMode.DEFEND : LevelNum == 8 ? (int)GameMode.ENDLESS : -1;
            if (newMode != -1)
            {
                PlayerPrefs.SetInt(((GameMode)newMode).ToString(), 1);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Reward row of an endless wave (1-based); past the table the last row.
        /// </summary>
        public ArenaRewardInGame GetArenaRewardInGame(int wave)
        {
            return arenaRewards[Mathf.Clamp(wave - 1, 0, arenaRewards.Count - 1)];
        }
    }
}
