/*
 * Runs one slot reel: a strip of reward items scrolls upward in an endless loop, stops on a chosen
 * item and pays out what that item's LotteryItemInfo describes. DoStart picks the result, starts
 * the spin and sound, and locks this box's buttons through UILottery. Update moves the strip each
 * frame. DoPause waits for the chosen item to reach the payout slot, stops the reel and tweens it
 * into place. setUIEnable then unlocks the buttons and hands the item to ShowResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zombie3D;

public class LotteryItem : MonoBehaviour
{
    /// <summary>
    /// Held in on-screen order from top to bottom; Update rotates this list as items wrap, and list
    /// index 2 is the slot DoPause checks and pays out.
    /// </summary>
    public List<RectTransform> allRewards; //奖励
    /// <summary>
    /// Read as rising cumulative thresholds against a roll of 0 to 99; the first entry not below
    /// the roll wins. For example, {20, 50, 99} with a roll of 35 gives slot 1.
    /// </summary>
    public int[] probability; //概率
    public int index; //箱子类型

    public AudioClip spin;
    public AudioClip Stop;
    public AudioClip reward;

    public UILottery ui;

    protected bool isStart; //是否开始
    protected AudioSource spinAudio;

    protected float moveSpeed; //速度
    protected int stopIndex; //最后结果
    protected float targetSpeed = 3000; //速度
    /// <summary>
    /// Row 0 is used on the 40th draw and row 1 on the 80th; the column is the box index, and the
    /// value is the item number to stop on.
    /// </summary>
    public int[,] gunPos = new int[,] { { 10, 2, 10 }, { 2, 10, 9 } };

    // Update is called once per frame
    void Update()
    {
        if (isStart)
        {
            // Eases the speed toward targetSpeed. After a stop, isStart is false and moveSpeed
            // stays 0, so the strip holds still.
            moveSpeed = Mathf.Lerp(moveSpeed, targetSpeed, 10 * Time.deltaTime);
        }

        for (int i = 0; i < allRewards.Count; i++)
        {
            Vector2 position = allRewards[i].anchoredPosition;
            allRewards[i].anchoredPosition = new Vector2(0, position.y + moveSpeed * Time.deltaTime);
        }

        // Once the top item passes y 254, it is placed just below the last item and moved to the
        // end of the list, which makes the strip endless.
        if (allRewards[0].anchoredPosition.y > 254)
        {
            allRewards[0].anchoredPosition = new Vector2(0, allRewards[allRewards.Count - 1].anchoredPosition.y - allRewards[0].sizeDelta.y);
            allRewards.Add(allRewards[0]);
            allRewards.RemoveAt(0);
        }
    }

    public void DoStart(int _times,int index)
    {
        if (_times == 40)
        {
            stopIndex = gunPos[0,index];
        }
        else if (_times == 80)
        {
            stopIndex = gunPos[1,index];
        }
        else
        {
            int randomIndex = UnityEngine.Random.Range(0, 100);
            for (int i = 0; i < probability.Length; i++)
            {
                // If the roll reaches no threshold, stopIndex keeps its value from the previous
                // spin.
                if (randomIndex <= probability[i])
                {
                    stopIndex = i;
                    Debug.Log("stopIndex = " + stopIndex);
                    break;
                }
            }
        }     
        
        isStart = true;
        spinAudio = Singleton<SoundManager>.Instance.PlayEffect(spin, true);
        Singleton<DailyTaskMgr>.Instance.AddDailyTaskNum(DailyTask.LOTTERY,1,true);
        ui.SetBtnEnable(index, false);
        StartCoroutine(DoPause());
    }

    IEnumerator DoPause()
    {
        yield return new WaitForSeconds(3);
        Debug.Log("stopIndex = " + stopIndex);
        // The 3 second wait gives every spin a minimum length; after it, the loop polls each frame
        // until the item named Item{stopIndex} sits at list index 2.
        while (allRewards[2].gameObject.name != String.Format("Item{0}",stopIndex))
        {
            yield return 1;
        }

        moveSpeed = 0;
        isStart = false;
        if (spinAudio != null)
        {
            spinAudio.Stop();
            spinAudio = null;
        }
        
        Singleton<SoundManager>.Instance.PlayEffect(Stop);
        // Captures the winning item before the tween starts; payout follows half a second later.
        StartCoroutine(setUIEnable(allRewards[2].GetComponent<LotteryItemInfo>()));
        for (int i = 0; i < allRewards.Count; i++)
        {
            // Settles list index 2 at y 0. With item height h, items 0, 1, 2 and 3 move to 2h, h,
            // 0 and -h.
            allRewards[i].DOLocalMove(new Vector3(0, allRewards[0].sizeDelta.y * (2 - i), 0), 0.4f).SetEase(Ease.OutBounce);
        }
    }

    IEnumerator setUIEnable(LotteryItemInfo info)
    {
        yield return new WaitForSeconds(0.5f);
        // Releases one count of UILottery's back-button lock, using the index field.
        ui.SetBtnEnable(index, true);
        Singleton<SoundManager>.Instance.PlayEffect(reward);
        ShowResult(info);
    }

    void ShowResult(LotteryItemInfo info)
    {
        GameState gameState = GameApp.GetInstance().GetGameState();
        // Cash and diamonds are added and saved. A gun is marked owned by matching its name; if no
        // weapon matches, nothing changes.
        switch (info.type)
        {
            case LotteryType.CASH:
                gameState.Alert_cash(info.num);
                Singleton<UIMgr>.Instance.ShowUI(UIPage.UIShowTip, info.num, (int)TipType.CASH);
                GameApp.GetInstance().Save();
                break;
            case LotteryType.DIAMOND:
                gameState.Alert_diamond(info.num);
                Singleton<UIMgr>.Instance.ShowUI(UIPage.UIShowTip, info.num, (int)TipType.DIAMOND);
                GameApp.GetInstance().Save();
                break;
            case LotteryType.GUN:
                foreach (Weapon weapon in gameState.GetWeapons())
                {
                    if (weapon.Name == info.gunName)
                    {
                        weapon.Exist = WeaponExistState.Owned;
                        GameApp.GetInstance().Save();
                        break;
                    }
                }

                break;
        }
    }
    public void OnDestroy()
    {
        // OnDestroy and OnDisable both stop a looping spin sound, so it cannot outlive the reel.
        if (spinAudio != null)
        {
            spinAudio.Stop();
            spinAudio = null;
        }
    }
    public void OnDisable()
    {
        if (spinAudio != null)
        {
            spinAudio.Stop();
            spinAudio = null;
        }
    }
}
