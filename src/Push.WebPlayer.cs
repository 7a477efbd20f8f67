#if UNITY_WEBPLAYER
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 
/// 类名：WebPush
/// 
/// 用于WebPlayer上的推广，大部分接口都不处理
/// </summary>
internal class Push
{
    /// <summary>
    /// 初始化
    /// 
    /// 启动前请提前调用该接口初始化
    /// </summary>
    internal void Init()
    {

    }

    /// <summary>
    /// 获取数据
    /// </summary>
    /// <param name="_onGotDatas">获取完成的回调</param>
    /// <param name="isOnlyOne">一次性获取点击发送实际需要的所有点
    /// 如果为true应该只获取position参数指定的位置</param>
    /// <param name="position">广告要显示的场景</param>
    public void GetGamePromotionData(bool isOnlyOne, int position, Action<List<GameShowData>> _onGotDatas)
    {
       
    }

    /// <summary>
    /// 解析数据
    /// </summary>
    List<GameShowData> Parse(string data)
    {
        return null;
    }

    /// <summary>
    /// 发送日志
    /// </summary>
    public void SendGamePromotionLog(int position, int adId)
    {

    }

    /// <summary>
    /// 发送推广事件，用于获取返回奖励
    /// </summary>
	public void CallPushEvent(GameShowData data, int position)
    {

    }

    /// <summary>
    /// 设置是VIP参数
    /// </summary>
    public void SetIsVIP(bool isVIP)
    {
       
    }

    /// <summary>
    /// 设置提示语和基本金额
    /// 
    /// 该接口是设置提示语和最小金额信息
    /// </summary>
    internal void SetGMGWallTipsFormatAndBasicMoneyNum(string tipsFormat, int basicMoney)
    { 
    
    }

    /// <summary>
    /// 展示单例插屏
    /// </summary>
    internal void ShowAdAndVideo(int position, Action<bool, PushType, AdPlayResultCode, int> _callback)
    {
        if (Application.isEditor)
        {
            if (null != _callback)
            {
                _callback(true, position > 0 ? PushType.Interstitial : PushType.AppWall, AdPlayResultCode.成功, 0);
            }

            return;
        }


    }

    /// <summary>
    /// 展示小横幅
    /// 这个函数没有实现功能
    /// 开发板
    /// </summary>
    public void ShowBanner(int position, Action<bool> _callback)
    {

    }

    /// <summary>
    /// 展示横幅没实现
    /// 
    /// 开发版用
    /// </summary>
    public void ShowBanner(int position, int width, int height, int xOffsetOfLeft, int yOffsetOfBottom, Action<bool> _callback)
    {

    }

    /// <summary>
    /// 隐藏banner
    /// </summary>
    public void HideBanner()
    {

    }

    public void DestroyBanner()
    {
    }

    public void ResumeBanner()
    {
    }

    /// <summary>
    /// 这个接口现在是用于判断banner是否仍然有在屏幕上
    /// </summary>
    public bool HasBannerShow()
    {
        return false;
    }
}
#endif
