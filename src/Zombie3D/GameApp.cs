/*
 * Holds the game-wide data in a lazily created singleton: the JSON configs from Resources, the
 * player's save kept as JSON in PlayerPrefs, and the GameScene of the running level, which Loop
 * advances. InitConfigDataAndGameRecorder must run before the getters return data; Init calls it
 * only when no save is loaded yet. The static part sends rewarded videos and ads through one
 * lazily made Push, sends charges to Billing, and writes page, click and start logs to the Unity
 * console.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// The app's root: configs, the save, the running level, and the doors to ads, billing and
    /// analytics.
    /// </summary>
    public class GameApp
    {
        private const string ConfigPath = "Config/";
        private const string SaveKey = "GameState";

        private static GameApp instance;
        private static Push push;

        private GameState gameState;
        private GameScene gameScene;
        private List<WeaponConfig> weaponConfigs;
        private List<LevelCfg> levelConfigs;
        private Dictionary<string, MonsterConfig> monsterConfigs;
        private PlayerConfig playerConfig;
        private GlobalConfig globalConfig;
        private List<ArenaRewardInGame> arenaRewards;

        /// <summary>
        /// Runs before GameApp is first used, so the importers are registered before any config or
        /// save is parsed. Enum.Parse throws on a name that is not a member.
        /// </summary>
        static GameApp()
        {
            // The configs name enum values by name.
            JsonMapper.RegisterImporter<string, WeaponType>(s => (WeaponType)Enum.Parse(typeof(WeaponType), s));
            JsonMapper.RegisterImporter<string, WeaponExistState>(s => (WeaponExistState)Enum.Parse(typeof(WeaponExistState), s));
        }

        public static GameApp GetInstance()
        {
            if (instance == null)
            {
                instance = new GameApp();
            }
            return instance;
        }

        public GameState GetGameState()
        {
            return gameState;
        }

        public GameScene GetGameScene()
        {
            return gameScene;
        }

        public List<WeaponConfig> GetWeaponConfigs()
        {
            return weaponConfigs;
        }

        public MonsterConfig GetMonsterConfig(EnemyType type)
        {
            // Keys are EnemyType names as written in the Monsters config. A type with no entry
            // throws KeyNotFoundException.
            return monsterConfigs[type.ToString()];
        }

        public PlayerConfig GetPlayerConfig()
        {
            return playerConfig;
        }

        public GlobalConfig GetGlobalConfig()
        {
            return globalConfig;
        }

        /// <summary>
        /// Loads the configs, then the save; without a save the player starts with GlobalConfig's
        /// cash and diamonds and the guns owned from the start in the two slots.
        /// </summary>
        public void InitConfigDataAndGameRecorder()
        {
            weaponConfigs = LoadConfig<List<WeaponConfig>>("Weapons");
            levelConfigs = LoadConfig<List<LevelCfg>>("Levels");
            monsterConfigs = LoadConfig<Dictionary<string, MonsterConfig>>("Monsters");
            playerConfig = LoadConfig<PlayerConfig>("Player");
            globalConfig = LoadConfig<GlobalConfig>("Global");
            arenaRewards = LoadConfig<List<ArenaRewardInGame>>("ArenaReward");

            // A missing key yields the empty default, and an empty string marks a first run.
            string saved = PlayerPrefs.GetString(SaveKey, string.Empty);
            bool isNew = saved == string.Empty;
            gameState = isNew ? new GameState() : JsonMapper.ToObject<GameState>(saved);
            // Runs for loaded saves too, so a config weapon with no saved record gets a new one.
            gameState.Init(weaponConfigs, levelConfigs, arenaRewards);
            if (isNew)
            {
                gameState.Cash = globalConfig.startMoney;
                gameState.Diamond = globalConfig.startDiamond;
                List<Weapon> weapons = gameState.GetWeapons();
                int[] slots = gameState.GetRectToWeaponMap();
                // Fills the slots in config order with owned weapons. If weapons 0, 2 and 3 are
                // owned and there are two slots, the map becomes {0, 2} and weapon 3 stays out of
                // battle.
                for (int i = 0, slot = 0; i < weapons.Count && slot < slots.Length; i++)
                {
                    if (weapons[i].Exist == WeaponExistState.Owned)
                    {
                        slots[slot++] = i;
                        weapons[i].IsSelectedForBattle = true;
                    }
                }
            }
        }

        private static T LoadConfig<T>(string name)
        {
            // Reads Resources/Config/ plus the name as text and maps it onto T. A missing asset
            // makes the .text access throw.
            return JsonMapper.ToObject<T>(Resources.Load<TextAsset>(ConfigPath + name).text);
        }

        /// <summary>
        /// For a level started straight from its scene; the menu has loaded everything already.
        /// </summary>
        public void Init()
        {
            // A loaded save implies loaded configs, since the same call sets both.
            if (gameState == null)
            {
                InitConfigDataAndGameRecorder();
            }
        }

        public void Save()
        {
            // Serialises the whole GameState under the key read at startup, then flushes
            // PlayerPrefs right away.
            PlayerPrefs.SetString(SaveKey, JsonMapper.ToJson(gameState));
            PlayerPrefs.Save();
        }

        public void CreateScene()
        {
            gameScene = new GameScene();
            // Replaces any earlier scene object. The new one's Init builds the player, the
            // controller and the spawners.
            gameScene.Init();
        }

        public void Loop(float deltaTime)
        {
            // Before CreateScene has run, the loop does nothing.
            if (gameScene != null)
            {
                gameScene.Loop(deltaTime);
            }
        }

        public void DoChangeScene(string sceneName)
        {
            Application.LoadLevel(sceneName);
        }

        /// <summary>
        /// Opens a UI prefab that is not a page of UIMgr, under the same UI root.
        /// </summary>
        public GameObject ShowUI(string uiName)
        {
            // The prefab is found by name under Resources/Prefabs/UIPrefabs. The copy is hung
            // under UIMgr's root so it sits with the other UI.
            GameObject go = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UIPrefabs/" + uiName)) as GameObject;
            go.transform.parent = Singleton<UIMgr>.Instance.UIRoot;
            return go;
        }

        public void ShowTip(string text)
        {
            // Each tip instantiates a new FlagText copy; earlier ones are not reused.
            ShowUI("FlagText").GetComponent<FlagText>().SetString(text);
        }

        #region ads, billing, analytics
        private static Push GetPush()
        {
            // Made on the first ad request. Hooking GMGSDK.PushEvent to it routes the SDK's push
            // events into this Push.
            if (push == null)
            {
                push = new Push();
                push.Init();
                GMGSDK.PushEvent = push.CallPushEvent;
            }
            return push;
        }

        public static void ShowAdAndVideo(int position, Action<bool, PushType, AdPlayResultCode, int> callback)
        {
            GetPush().ShowAdAndVideo(position, callback);
        }

        /// <summary>
        /// Plays a rewarded video: onOk when it was watched, else onFail.
        /// </summary>
        public static void DoVideo(int id, Action onOk, Action onFail = null)
        {
            GetPush().ShowAdAndVideo(id, (result, type, code, time) =>
            {
                // Only a true result together with the result code named here counts as watched.
                // Any other pairing, such as true with another code, goes to onFail.
                if (result && code == AdPlayResultCode.成功)
                {
                    if (onOk != null)
                    {
                        onOk();
                    }
                }
                else if (onFail != null)
                {
                    onFail();
                }
            });
        }

        public static void DoCharge(int chargeIndex, bool showWait, int productIndex, int count, Action<bool> callback)
        {
            Billing.Charge(chargeIndex, callback);
        }

        public static void SendPageLog(bool isPage, string from, string to, string mark = "")
        {
            // With an empty mark the parentheses are left out: SendPageLog(true, "Main", "Shop")
            // logs "[Page] Main -> Shop".
            Debug.Log((isPage ? "[Page] " : "[Click] ") + from + " -> " + to + (mark == "" ? "" : " (" + mark + ")"));
        }

        public static void SendGPLog(string eventName, string step, string desc)
        {
            Debug.Log("[GP] " + eventName + " " + step + " " + desc);
        }

        public static void SendStartGameLog()
        {
            Debug.Log("[StartGame] level " + Singleton<DynamicData>.Instance.SelectLevel + " mode " + Singleton<DynamicData>.Instance.gameMode);
        }
        #endregion
    }
}
