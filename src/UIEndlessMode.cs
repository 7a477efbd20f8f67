/*
 * In-game HUD for endless mode. It holds labels for time, wave score and remaining enemies, plus a
 * buff panel with icon, name and time slider. DOTween tips mark wave start, wave end, lucky boxes
 * and a start countdown. Each DoCount call steps the 3-2-1 countdown. At zero it reveals the HUD
 * counters and calls DoStartSpawnEnemy on the EndlessModeCtrl given through SetSceneCtrl, so
 * SetSceneCtrl must be called before the countdown ends.
 */
using System.Collections;
using System.Collections.Generic;
using Zombie3D;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIEndlessMode : BaseUI
{

    public Text timeLabel;
    public Text countLabel;
    public DOTweenAnimation timeAni;
    public DOTweenAnimation scoreAni;
    public Text scoreLabel;
    [CNName("波次描述")]
    public Text desc;
    [CNName("剩余僵尸")]
    public Text enemyNum;
    public DOTweenAnimation enemyNumAnimation;
    [CNName("波次结束的描述")]
    public Text waveEndDesc;

    public GameObject buffRoot;
    public Image buffIcon;
    public Slider buffSlider;
    public Image buffName;


    /// <summary>
    /// icons, names and buffAudio are indexed by the BuffType value, so each needs an entry for
    /// every type passed to SetBuffEnable.
    /// </summary>
    public Sprite[] icons;
    public Sprite[] names;
    public AudioClip[] buffAudio;
    public AudioClip[] countAudio;

    /// <summary>
    /// Zero means no countdown is running, and the next DoCount restarts from countStartNum.
    /// </summary>
    private int countNum;

    EndlessModeCtrl sceneCtrl;
    private int waveAddScore;

    [Space(10)]
    [SerializeField]
    [Header("入场效果:id = tipIn")]
    public List<DOTweenAnimation> tipIn = new List<DOTweenAnimation>();

    [Header("出场效果:id = tipOut")]
    [SerializeField]
    public List<DOTweenAnimation> tipOut = new List<DOTweenAnimation>();
    [SerializeField]
    [Header("开始倒计时: id = count")]
    public List<DOTweenAnimation> tipCount = new List<DOTweenAnimation>();
    [SerializeField]
    [Header("luckyBox: id = luckyBox")]
    public List<DOTweenAnimation> tipBox = new List<DOTweenAnimation>();
    [Header("luckyBox: id = buffcome")]
    [SerializeField]
    public List<DOTweenAnimation> buffCome = new List<DOTweenAnimation>();
    [SerializeField]
    [Header("waveEnd: id = waveEnd")]
    public List<DOTweenAnimation> waveEnd = new List<DOTweenAnimation>();

    private int countStartNum = 3;

    public override void RefreshPage(params int[] param)
    {

    }

    public override void OnKeyBackPressed()
    {

    }

    public void SetEnemyNum(int num)
    {
        enemyNum.text = num.ToString();
    }

    public void SetSceneCtrl(EndlessModeCtrl ctrl)
    {
        sceneCtrl = ctrl;
    }

    public void SetCountTime(int _time)
    {
        timeLabel.text = _time.ToString();
    }

    public void SetWaveScore(int Score)
    {
        scoreLabel.text = Score.ToString();
    }

    /// <summary>
    /// When isEnable is false, type is ignored: the panel root is deactivated and the buffcome
    /// tweens play backwards.
    /// </summary>
    public void SetBuffEnable(bool isEnable, BuffType type = BuffType.NONE)
    {
        buffRoot.SetActive(isEnable);
        if (isEnable)
        {
            buffIcon.sprite = icons[(int)type];
            buffName.sprite = names[(int)type];
            Singleton<SoundManager>.Instance.PlayEffect(buffAudio[(int)type]);
        }

        if (isEnable)
        {
            for (int i = 0; i < buffCome.Count; i++)
            {
                buffCome[i].DORestartById("buffcome");
            }
        }
        else
        {
            for (int i = 0; i < buffCome.Count; i++)
            {
                buffCome[i].DOPlayBackwardsById("buffcome");
            }
        }
    }

    public void SetBuffLastTime(float lastTime)
    {
        // Fraction of 30 seconds left, e.g. 12 s gives 0.4. Unity's Slider clamps a value outside
        // its range.
        buffSlider.value = (lastTime) / 30.0f;
    }

    public void DoTipInAnimation(int waveIndex)
    {
        // Each tipIn tween is rewound before its restart, so a new wave's tip plays from its first
        // frame.
        desc.text = "WAVE " + waveIndex.ToString() + " START";
        for (int i = 0; i < tipIn.Count; i++)
        {
            tipIn[i].DORewind();
            tipIn[i].DORestartById("tipIn");
        }
    }
    public void DoTipInRewind()
    {
        for (int i = 0; i < tipIn.Count; i++)
        {
            tipIn[i].DORewind();
        }
    }

    public void DoTipOutAnimation()
    {
        for (int i = 0; i < tipOut.Count; i++)
        {
            tipOut[i].DORestartById("tipOut");
        }
    }

    public void DoTipLuckyBox()
    {
        for (int i = 0; i < tipBox.Count; i++)
        {
            tipBox[i].DORestartById("luckyBox");
        }
        // The lucky-box tip plays backwards two seconds after the last call: an earlier call's
        // countdown is stopped, so it cannot hide the new tip early.
        StopAllCoroutines();
        StartCoroutine(HideLuckyBox());
    }

    IEnumerator HideLuckyBox()
    {
        yield return new WaitForSeconds(2);

        for (int i = 0; i < tipBox.Count; i++)
        {
            tipBox[i].DOPlayBackwardsById("luckyBox");
        }
    }

    public void DoCount()
    {
        // countNum -= 1 assigns the smaller value and yields it. Trace: 0 becomes 3 and shows "3";
        // later calls give 2 and 1, then 0 shows "START"; the next call starts again at 3.
        countNum = (countNum == 0) ? countStartNum : countNum -= 1;


        countLabel.gameObject.SetActive(true);
        countLabel.text = (countNum == 0) ? "START" : countNum.ToString();

        // At zero the label scale is reset, the HUD counters tween in and spawning starts. The
        // label fades out and is then hidden and reset to opaque white for the next countdown.
        // countAudio[1] plays for the start and countAudio[0] for each number.
        if (countNum == 0)
        {
            countLabel.transform.localScale = Vector3.one;

            timeAni.DORestart();
            scoreAni.DORestart();
            enemyNumAnimation.DORestart();

            sceneCtrl.DoStartSpawnEnemy();
            countLabel.DOFade(0.0f, 1.0f).SetDelay(0.5f).SetEase(Ease.OutQuint).OnComplete(() =>
            {
                countLabel.gameObject.SetActive(false);
                countLabel.color = Color.white;
            });

            Singleton<SoundManager>.Instance.PlayEffect(countAudio[1]);
        }
        else
        {
            Singleton<SoundManager>.Instance.PlayEffect(countAudio[0]);
            for (int i = 0; i < tipCount.Count; i++)
            {
                tipCount[i].DORestart();
            }
        }

    }

    /// <summary>
    /// Plays the counters' tweens backwards, undoing the reveal done by DoCount at zero.
    /// </summary>
    public void HideCountTime()
    {
        timeAni.DOPlayBackwards();
        scoreAni.DOPlayBackwards();
        enemyNumAnimation.DOPlayBackwards();
    }
}
