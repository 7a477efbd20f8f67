/*
 * Inspector-edited item table. Each entry holds an id, type, title, description, weight, food and
 * water exchange values, a part count and an icon. ItemInfos keeps the list on a component.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class ItemObjectInfo
{
    public int id;
    [CNNameAttribute("类型")]
    public AllItemType type;
    [CNNameAttribute("标题")]
    public string title;
    [CNNameAttribute("描述")]
    public string desc;
    [CNNameAttribute("重量")]
    public float weight;
    
    [CNNameAttribute("兑换食物")]
    public int exchangeFood;
    [CNNameAttribute("兑换水")]
    public int exchangeWater;
    [CNNameAttribute("零件")]
    public int parts;
    

    public Sprite icon;
}

public class ItemInfos : MonoBehaviour {

    public List<ItemObjectInfo> AllItems = new List<ItemObjectInfo>();
	
}
