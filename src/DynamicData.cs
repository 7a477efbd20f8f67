using System.Collections.Generic;
using Zombie3D;

/// <summary>
/// Data of this run of the app that lives across scenes but is not saved.
/// </summary>
public class DynamicData : Singleton<DynamicData>
{
    public bool isInit;
    public int playerEquiGunIndex;
    public GameMode gameMode;
    public int SelectLevel;
    public string targetScene;
    public float levelStartTime;
    public bool GameFail;
    public float endlessCashCtrl = 1f;
    public List<GameShowData> serverData = new List<GameShowData>();

    public int KillNum { get; set; }
    public int HeadShotNum { get; set; }

    public int totalKillNum
    {
        get { return GameApp.GetInstance().GetGameState().totalKillNum; }
    }

    public int totalHeadShotNum
    {
        get { return GameApp.GetInstance().GetGameState().totalHeadShotNum; }
    }

    public void SetServerData(List<GameShowData> datas)
    {
        serverData = datas;
    }

    /// <summary>
    /// Clears this level's kill counts; with clearModeData also the endless cash multiplier.
    /// </summary>
    public void ClearLevelData(bool clearModeData)
    {
        KillNum = 0;
        HeadShotNum = 0;
        if (clearModeData)
        {
            endlessCashCtrl = 1f;
        }
    }
}
