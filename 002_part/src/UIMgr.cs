using System.Collections.Generic;
using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// Opens and closes pages, one open page per UIPage. Pages sit under a UI root of the current
    /// scene, so a scene load takes them away and the next scene starts with input enabled.
    /// </summary>
    public class UIMgr : Singleton<UIMgr>
    {
        private const string PrefabPath = "Prefabs/UIPrefabs/";
        private const string TeachKey = "teach_step_";

        private Dictionary<UIPage, BaseUI> pages = new Dictionary<UIPage, BaseUI>();
        private CanvasGroup root;
        private int teachStep;

        public Transform UIRoot
        {
            get { return Root.transform; }
        }

        private CanvasGroup Root
        {
            get
            {
                if (root == null)
                {
                    root = new GameObject("UIRoot").AddComponent<CanvasGroup>();
                }
                return root;
            }
        }

        public BaseUI ShowUI(UIPage page, params int[] param)
        {
            BaseUI ui;
            if (!pages.TryGetValue(page, out ui) || ui == null)
            {
                // The weapon page's prefab is "SelectGun": the tutorial finds it as "SelectGun(Clone)".
                string prefabName = page == UIPage.UISelectGun ? "SelectGun" : page.ToString();
                GameObject go = Instantiate(Resources.Load(PrefabPath + prefabName)) as GameObject;
                go.transform.parent = UIRoot;
                ui = go.GetComponent<BaseUI>();
                ui.page = page;
                pages[page] = ui;
            }
            ui.gameObject.SetActive(true);
            ui.RefreshPage(param);
            return ui;
        }

        /// <summary>
        /// Closing the tutorial marks its step as done.
        /// </summary>
        public void HideUI(UIPage page, bool destroy = false)
        {
            BaseUI ui = GetUI(page);
            if (ui == null)
            {
                return;
            }
            if (page == UIPage.UITeach)
            {
                PlayerPrefs.SetInt(TeachKey + teachStep, 1);
                PlayerPrefs.Save();
            }
            if (destroy)
            {
                pages.Remove(page);
                Destroy(ui.gameObject);
            }
            else
            {
                ui.gameObject.SetActive(false);
            }
            if (ui.onCloseCallBack != null)
            {
                ui.onCloseCallBack();
            }
        }

        public BaseUI GetUI(UIPage page)
        {
            BaseUI ui;
            if (pages.TryGetValue(page, out ui) && ui != null && ui.gameObject.activeSelf)
            {
                return ui;
            }
            return null;
        }

        public void SetUIEnable(bool isEnable)
        {
            Root.interactable = isEnable;
            Root.blocksRaycasts = isEnable;
        }

        public void checkTeach(int step)
        {
            if (PlayerPrefs.GetInt(TeachKey + step, 0) == 1)
            {
                return;
            }
            teachStep = step;
            ShowUI(UIPage.UITeach, step);
        }

        /// <summary>
        /// Opens the reward popup with (amount, TipType); a gun is passed by its index in the weapon
        /// list.
        /// </summary>
        public void ShowUIGetReward(int cash, int diamond, string gunName, string text)
        {
            if (cash != 0)
            {
                ShowUI(UIPage.UIShowTip, cash, (int)TipType.CASH);
            }
            else if (diamond != 0)
            {
                ShowUI(UIPage.UIShowTip, diamond, (int)TipType.DIAMOND);
            }
            else
            {
                int gunIndex = GameApp.GetInstance().GetGameState().GetWeapons().FindIndex(w => w.Name == gunName);
                ShowUI(UIPage.UIShowTip, gunIndex, (int)TipType.BUYGUN);
            }
        }
    }
}
