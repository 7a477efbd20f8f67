/*
 * Inspector data for one reel item: the reward kind, its amount and the gun name that
 * LotteryItem.ShowResult reads.
 */
using UnityEngine;

public class LotteryItemInfo : MonoBehaviour
{
    [CNName("类型")]
    public LotteryType type;
    [CNName("数量")]
    public int num;
    [CNName("名称")]
    public string gunName;
}
