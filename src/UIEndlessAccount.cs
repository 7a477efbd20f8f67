/*
 * End-of-wave results screen for endless mode. RefreshPage pauses play and reads the win flag,
 * wave score and wave index. On a win it adds the score to the run total. It then works out this
 * wave's mission rewards, updates the best-score and best-wave records and saves. After
 * DoStartScoreChangeAnimation, Update counts the "+score" label down to zero while the total
 * counts up, with a looping sound that stops when the count ends. The buttons continue to the next
 * wave, restart the level, double the rewards after a video, or return to the main scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Zombie3D;
using DG.Tweening;

public class UIEndlessAccount : BaseUI
{
    /// <summary>
    /// Intended length of the count in seconds. RefreshPage divides the score by it to get the
    /// per-second step.
    /// </summary>
    public float scoreChangeTime = 2.0f;

    public Text scoreLabel;
    public Text addScoreLabel;

    public Image title;
    public GameObject btnRetry;
    public GameObject btnNext;
    public Button btnDouble;

    public Sprite spWin;
    public Sprite spFail;

    public Text textMissionCash;
    public Text textMissionDia;
    public Text killCash;
    public Text headShotCash;
    public Text totalCash;
    public Text totalDia;

    [CNName("数字滚动音效")]
    public AudioClip number_loop;

    /// <summary>
    /// Update returns at once until DoStartScoreChangeAnimation sets this.
    /// </summary>
    protected bool startText = false;
    protected int endValue;
    /// <summary>
    /// Runs from the wave score down to endValue, which RefreshPage sets to 0.
    /// </summary>
    protected float counter;
    protected float deltaPerSec;
    protected bool isWin;
    protected int score;
    protected int waveIndex;
    /// <summary>
    /// Run total read before this wave's score is added; on a win Update shows it plus the part
    /// already counted off.
    /// </summary>
    protected int totalScore;
    private NoneParamDelegate checkAccountResult;
    private GameScene gameScene;
    private GameState gameState;

    private int killNum;
    private int headShotNum;
    private int missionCash;
    private int missionDia;


    /// <summary>
    /// Looping count sound; stopped and cleared when the count ends, on Next, and when the page is
    /// disabled or destroyed.
    /// </summary>
    private AudioSource loopSources; 


    [Space(10)]
    [SerializeField]
    [Header("出场 id = comeout")]
    public List<DOTweenAnimation> comeout = new List<DOTweenAnimation>();

    /// <summary>
    /// param needs at least three values: [0] is 1 for a win, [1] the wave score and [2] the wave
    /// index.
    /// </summary>
    public override void RefreshPage(params int[] param)
    {
        gameState = GameApp.GetInstance().GetGameState();
        gameScene = GameApp.GetInstance().GetGameScene();

        //关闭游戏的状态。
        gameScene.ClearPlayerBuff();
        gameScene.EnablePlayer(false);
        gameScene.PlayingState = PlayingState.GamePause;



        isWin = param[0] == 1;
        score = param[1];
        waveIndex = param[2];

        btnRetry.SetActive(!isWin);
        btnNext.SetActive(isWin);
        title.sprite = isWin ? spWin : spFail;

        // Read before the win adds the score, so the label starts at the old total. On a loss the
        // total is left unchanged and the double button keeps its state.
        totalScore = gameScene.EndLessTotalScore;
        if (isWin)
        {
            gameScene.EndLessTotalScore += score;
            gameScene.ResetWaveScore();
            btnDouble.gameObject.SetActive(false);
        }
        scoreLabel.text = totalScore.ToString();

        InitShowData();
        endValue = 0;
        counter = score;
        // Example: score 300 over 2 s gives -150 per second. A score of 10 would give -5, which is
        // raised to magnitude 10 with its sign kept, so the count takes 1 s. Unity's Mathf.Sign(0)
        // is 1, so a score of 0 gets a +10 step and Update finishes on the first frame.
        deltaPerSec = (endValue - counter) / scoreChangeTime;
        deltaPerSec = Mathf.Abs(deltaPerSec) < 10.0f ? 10.0f * Mathf.Sign(deltaPerSec) : deltaPerSec;
        addScoreLabel.text = "+" + ((int)counter).ToString();


        // Rewinding first makes each "comeout" tween replay from its start.
        for (int i = 0; i < comeout.Count; i++)
        {
            comeout[i].DORewind();
            comeout[i].DORestart();
        }

        // On a win the records are compared after the wave score is added; on a loss the unchanged
        // run total is compared.
        bool isNewScore = gameScene.EndLessTotalScore > gameState.endlessModeScore;
        bool isNewWave = waveIndex > gameState.endlessModeCompleteWave;
        if (isNewScore)
        {
            gameState.endlessModeScore = gameScene.EndLessTotalScore;
        }
        if (isNewWave)
        {
            gameState.endlessModeCompleteWave = waveIndex;
        }

        // Saves after the records are updated and, on a loss, after InitShowData's Alert_cash and
        // Alert_diamond calls.
        GameApp.GetInstance().Save();

        //发送统计。
        GameApp.SendPageLog(true, UIPage.UIInGame.ToString(), UIPage.UIEndlessAccount.ToString(), waveIndex.ToString());
    }

    public void OnDestroy()
    {
        base.OnDestroy();
        if(loopSources != null)
        {
            loopSources.Stop();
            loopSources = null;
        }
    }

    public void OnDisable()
    {
        if (loopSources != null)
        {
            loopSources.Stop();
            loopSources = null;
        }
    }

    private void InitShowData()
    {
        killNum = Singleton<DynamicData>.Instance.KillNum;
        headShotNum = Singleton<DynamicData>.Instance.HeadShotNum;

        //计算任务的奖励。
        ArenaRewardInGame arena = gameState.GetArenaRewardInGame(waveIndex);
        // Truncated product of the row's cash and endlessCashCtrl, e.g. 150 × 1.5 = 225.
        missionCash = (int)( arena.cash * Singleton<DynamicData>.Instance.endlessCashCtrl);

        // dia and probability are parallel ';' lists. p is 0 to 99, and the first threshold at or
        // above p picks the diamond count at the same position. Example: probability "60;100" and
        // dia "0;5" with p 72 skip 60, match 100 and give 5. If no threshold reaches p, missionDia
        // keeps its earlier value; a non-numeric entry makes int.Parse throw.
        string[] dia = arena.dia.Split(';');
        string[] probability = arena.probability.Split(';');
        int p = Random.Range(0, 100);
        for (int i = 0; i < probability.Length; i++)
        {
            if (p <= int.Parse(probability[i]))
            {
                missionDia = int.Parse(dia[i]);
                break;
            }
        }

        // Mission rewards add up across waves in the scene, so the labels show running totals.
        // Kill and headshot counts are shown as they are and summed into total cash.
        gameScene.EndLessMissionCash += missionCash;
        gameScene.EndLessMissionDiamond += missionDia;

        textMissionCash.text = gameScene.EndLessMissionCash.ToString();
        textMissionDia.text = gameScene.EndLessMissionDiamond.ToString();
        killCash.text = killNum.ToString();
        headShotCash.text = headShotNum.ToString();
        totalCash.text = (killNum + gameScene.EndLessMissionCash + headShotNum).ToString();
        totalDia.text = gameScene.EndLessMissionDiamond.ToString();

        // The diamond label is hidden while the running diamond total is zero.
        textMissionDia.gameObject.SetActive(gameScene.EndLessMissionDiamond != 0);

        //检查是否要计算临时金钱。
        if (!isWin)
        {
            // On a loss the rewards of every wave played are credited right away. On a win they
            // are credited in OnBackPressed instead.
            GameApp.GetInstance().GetGameState().Alert_cash(killNum + gameScene.EndLessMissionCash + headShotNum);
            GameApp.GetInstance().GetGameState().Alert_diamond(gameScene.EndLessMissionDiamond);
        }

    }

    public override void OnKeyBackPressed()
    {
        OnBackPressed();
    }

    // Update is called once per frame
    public void Update()
    {
        if (startText == false)
            return;

        // Once the distance left is within one frame's step, the counter snaps to endValue, the
        // label fades, the count stops and the sound is stopped.
        counter += deltaPerSec * Time.deltaTime;

        if (Mathf.Abs(counter - endValue) <= Mathf.Abs(deltaPerSec * Time.deltaTime))
        {
            counter = endValue;
            OnScoreChangeOver();
            startText = false;
            if (loopSources != null)
            {
                loopSources.Stop();
                loopSources = null;
            }
        }
        // With score 300 and counter 120, the total shows totalScore + 180. On a loss only the "+"
        // label moves.
        if (isWin)
            scoreLabel.text = (totalScore + (int)(score - counter)).ToString();
        addScoreLabel.text = "+" + ((int)counter).ToString();
    }
    //开始滚动Text字体，z增强文字感染力。
    public void DoStartScoreChangeAnimation()
    {
        startText = true;
        loopSources = Singleton<SoundManager>.Instance.PlayEffect(number_loop,true);
    }

    private void OnScoreChangeOver()
    {
        // Fades the "+" label out over 1 s after a 0.5 s delay.
        addScoreLabel.DOFade(0.0f, 1.0f).SetEase(Ease.OutExpo).SetDelay(0.5f);
    }

    /// <summary>
    /// The stored callback runs on Next, after the page is hidden and play has resumed.
    /// </summary>
    public void SetAccountResultBtnCallback(NoneParamDelegate callback)
    {
        checkAccountResult = callback;
    }

    /// <summary>
    /// Blocks UI input, fades to black, then loads the "loading" scene with "Zombie3D_1_" plus the
    /// selected level as its target.
    /// </summary>
    public void OnRestartPressed()
    {
        Singleton<UIMgr>.Instance.SetUIEnable(false);
        Singleton<SoundManager>.Instance.PlayEffect(Singleton<ResourceConfigScript>.Instance.btnAudio);
        GameApp.SendStartGameLog();
        FadeAnimationScript.GetInstance().FadeInBlack(() =>
        {
            
            Singleton<DynamicData>.Instance.targetScene = "Zombie3D_1_" + Singleton<DynamicData>.Instance.SelectLevel;
            Application.LoadLevel("loading");
            Singleton<DynamicData>.Instance.levelStartTime = Time.time;
            GameApp.SendPageLog(false, UIPage.UIEndlessAccount.ToString(), UIPage.UIEndlessAccount.ToString() + "_btnRestart", Singleton<DynamicData>.Instance.gameMode.ToString());
        });
    }

    public void OnNextPressed()
    {
        // Undoes RefreshPage's pause: hides the page, re-enables the player and sets the state
        // back to playing.
        Singleton<UIMgr>.Instance.HideUI(page, true);
        GameApp.GetInstance().GetGameScene().EnablePlayer(true);
        GameApp.GetInstance().GetGameScene().PlayingState = PlayingState.GamePlaying;
        if(checkAccountResult != null)
        {
            checkAccountResult();
        }

        if (loopSources != null)
        {
            loopSources.Stop();
            loopSources = null;
        }
    }

    public void OnDoublePressed()
    {
        // Inside the DoVideo callback, the current totals go to Alert_cash and Alert_diamond and
        // are saved. Then the mission totals are doubled for display, e.g. 200 mission cash shows
        // as 400, and the button is disabled.
        GameApp.DoVideo(-10,delegate
        {

            GameApp.GetInstance().GetGameState().Alert_cash(killNum + gameScene.EndLessMissionCash + headShotNum);
            GameApp.GetInstance().GetGameState().Alert_diamond(gameScene.EndLessMissionDiamond);
            GameApp.GetInstance().Save();


            gameScene.EndLessMissionCash *= 2;
            gameScene.EndLessMissionDiamond *= 2;
            textMissionCash.text = gameScene.EndLessMissionCash.ToString();
            textMissionDia.text = gameScene.EndLessMissionDiamond.ToString();
            killCash.text = killNum.ToString();
            headShotCash.text = headShotNum.ToString();
            totalCash.text = (killNum + gameScene.EndLessMissionCash + headShotNum).ToString();
            totalDia.text = gameScene.EndLessMissionDiamond.ToString();

            textMissionDia.gameObject.SetActive(gameScene.EndLessMissionDiamond != 0);

            btnDouble.interactable = false;

            GameApp.SendPageLog(false, page.ToString(), page.ToString() + "_btnDouble");
        });
    }

    public void OnBackPressed()
    {
        // InitShowData passes the rewards on only for a loss, so a win passes them here.
        if(isWin)
        {
            GameApp.GetInstance().GetGameState().Alert_cash(killNum + gameScene.EndLessMissionCash + headShotNum);
            GameApp.GetInstance().GetGameState().Alert_diamond(gameScene.EndLessMissionDiamond);
        }

        Singleton<SoundManager>.Instance.PlayEffect(Singleton<ResourceConfigScript>.Instance.btnAudio);
        // Stops the enemies, sets the time scale back to 1 and clears the level data. After the
        // fade it loads "loading" with "Main" as the target.
        GameApp.GetInstance().GetGameScene().StopAllEnemy();
        Time.timeScale = 1.0f;
        Singleton<DynamicData>.Instance.ClearLevelData(true);
        Singleton<UIMgr>.Instance.SetUIEnable(false);
        FadeAnimationScript.GetInstance().FadeInBlack(() =>
        {
            Singleton<DynamicData>.Instance.targetScene = "Main";
            Application.LoadLevel("loading");
        });
    }

    #region ContextMenu Methods
    /// <summary>
    /// Editor menu entry that replays the comeout tweens.
    /// </summary>
    [ContextMenu("test")]
    private void Test()
    {
        for (int i = 0; i < comeout.Count; i++)
        {
            comeout[i].DORewind();
            comeout[i].DORestart();
        }
    }
    [ContextMenu("收集出场动画")]
    private void GatherDTAni()
    {
        // Editor menu entry that rebuilds comeout from child DOTweenAnimation components whose id
        // is "comeout".
        comeout.Clear();
        DOTweenAnimation[] dtAnis = gameObject.GetComponentsInChildren<DOTweenAnimation>();
        foreach (var ani in dtAnis)
        {
            if (ani.id == "comeout")
                comeout.Add(ani);
        }
    }
    #endregion
}
