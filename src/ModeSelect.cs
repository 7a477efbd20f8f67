/*
 * Drives one mode button on the level screen. Init must store the UILevel first, because
 * RefreshNew calls it. RefreshNew then shows a one-time "new" badge and unlock notice, and hides
 * the arrows. DoSelect, when selecting, writes the mode into the shared DynamicData and asks the
 * UILevel to show that mode's page. In both cases it swaps the sprite and toggles the ring and
 * arrows.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class ModeSelect : MonoBehaviour
{
    [CNName("模式")]
    public GameMode mode;
    [CNName("NEW")]
    public GameObject imageNew;
    [CNName("光圈")]
    public GameObject quan;
    [CNName("红点")]
    public GameObject redPoint;
    [CNName("名称")]
    public Text ModeName;
    [CNName("按钮图片")]
    public Image btnImage;
    [CNName("选中图片")]
    public Sprite select;
    [CNName("选中箭头")]
    public GameObject[] jiantou;
    [CNName("未选中图片")]
    public Sprite unSelect;
    [CNName("模式展示名称")]
    public string modeDisplayName;

    public bool IsSelect { get; set; }
    public bool isJustUnlock;
    protected UILevel ui;

    public void Init(UILevel _ui)
    {
        // Must come before RefreshNew, which calls ui.ShowModelUnlock.
        ui = _ui;
        RefreshNew();
        RefreshRedPoint();

        foreach (GameObject obj in jiantou)
        {
            obj.SetActive(false);
        }

        ModeName.text = modeDisplayName;
    }

    public void DoSelect(bool isSelect)
    {
        this.IsSelect = isSelect;
        if (IsSelect)
        {
            Singleton<DynamicData>.Instance.gameMode = mode;
            ui.SetPageShow(mode);
        }

        quan.SetActive(isSelect);
        foreach (GameObject obj in jiantou)
        {
            obj.SetActive(isSelect);
        }

        btnImage.sprite = isSelect ? select : unSelect;
        if (isSelect)
        {
            // Selected buttons grow to 1.5 over 0.3 s; deselected ones ease back to 1.2 over 0.2
            // s.
            btnImage.transform.DOScale(1.5f, 0.3f).SetEase(Ease.OutCubic);
        }
        else
        {
            btnImage.transform.DOScale(1.2f, 0.2f).SetEase(Ease.Linear);
        }
    }


    void RefreshRedPoint()
    {
    }

    void RefreshNew()
    {
        // A PlayerPrefs value of 1 under the mode's name marks the mode as just unlocked; it is
        // reset to 0 at once, so the notice shows only once.
        isJustUnlock = PlayerPrefs.GetInt(mode.ToString(), 0) == 1;
        if (isJustUnlock)
        {
            ui.ShowModelUnlock((int)mode);
            imageNew.SetActive(true);
            PlayerPrefs.SetInt(mode.ToString(), 0);
            PlayerPrefs.Save();
        }
    }
}
