/*
 * Tracks daily logins in PlayerPrefs and holds the seven-entry reward table. ResetData compares
 * the saved date with the current clock. On a new calendar day it bumps the login count and clears
 * the reward flags.
 */
using UnityEngine;
using Zombie3D;
using System;

public class SignManager : MonoBehaviour  {

	/// <summary>
	/// Parallel to rewardType: the entry at a given index pairs an amount with its reward kind.
	/// </summary>
	public int[] rewardNum = new int[7]{500, 1, 30, 20000, 50, 60000, 100000};
	public TipType[] rewardType = new TipType[7]{TipType.CASH, TipType.BUYGUN, TipType.DIAMOND, TipType.CASH, TipType.DIAMOND, TipType.CASH, TipType.CASH};  

	private static SignManager _instance;
	public static SignManager Instance
	{
		get 
		{
			//如果单件模式对象不存在，则在引用时实例化这个对象
			if(_instance == null)
			{
				_instance = new SignManager();
			}
			return SignManager._instance;
		}
	}

	public int nAlreadyLoginDayNum
	{
		get{ return PlayerPrefs.GetInt("seven_day_login_num", 1);}
		set{ PlayerPrefs.SetInt("seven_day_login_num", value); PlayerPrefs.Save();}
	}

	public int LoginDayNum
	{
		get{ return PlayerPrefs.GetInt("login_num", 1);}
		set{ PlayerPrefs.SetInt("login_num", value); PlayerPrefs.Save();}
	}

	public bool bIsLoginRewardGotten
	{
		get{  return 1 == PlayerPrefs.GetInt("seven_day_login_reward_state", 0);}
		set{  PlayerPrefs.SetInt("seven_day_login_reward_state", value? 1 : 0);PlayerPrefs.Save();}
	}

	public bool isFirstEnterGameToday
	{
		// Stored inverted: 0 means true, so an unset key reads as a first entry.
		get{ return 0 == PlayerPrefs.GetInt("seven_day_login_first_enter_today", 0);}
		set{  PlayerPrefs.SetInt("seven_day_login_first_enter_today", value? 0 : 1);PlayerPrefs.Save();}
	}

	public bool isGetGun
	{
		// Also inverted, and the default of 1 makes it read false until set.
		get{  return 0 == PlayerPrefs.GetInt("seven_day_login_isGetGun", 1);}
		set{  PlayerPrefs.SetInt("seven_day_login_isGetGun", value? 0: 1);PlayerPrefs.Save();}
	}

	public void ResetData()
	{
		string historyData = PlayerPrefs.GetString("seven_day_login_record_date", string.Empty);
		// A missing record means a first run, so every counter and flag is initialised.
		if (string.Empty == historyData)
		{
			PlayerPrefs.SetString("seven_day_login_record_date", DateTime.Now.ToString());
			PlayerPrefs.Save();
			nAlreadyLoginDayNum = 1;

			LoginDayNum = 1;

			isFirstEnterGameToday = true;
			bIsLoginRewardGotten = false;
		}
		else
		{
			DateTime recordTime = DateTime.Parse(historyData);
			DateTime currentTime = DateTime.Now;
			// If the clock is earlier than the saved date, nothing changes.
			if (DateTime.Compare(currentTime, recordTime) > 0)
			{
				if (recordTime.Year == currentTime.Year && recordTime.Month == currentTime.Month && recordTime.Day == currentTime.Day)
				{
					return;
				}
				PlayerPrefs.SetString("seven_day_login_record_date", currentTime.ToString());
				PlayerPrefs.Save();
				// Only the total login count rises here; nAlreadyLoginDayNum is not touched.
				++LoginDayNum;
				isFirstEnterGameToday = true;
				bIsLoginRewardGotten = false;
			}
		}
	}


}
