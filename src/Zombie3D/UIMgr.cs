using System.Collections.Generic;
using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// Opens and closes pages, one open page per UIPage. Pages sit under a UI root of the current
    /// scene, so a scene load takes them away and the next scene starts with input enabled. The
    /// page last opened is on top and gets the back key.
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
                // Made under the root, so a page that its OnEnable opens (the tutorial) lies above it.
                GameObject go = Instantiate(Resources.Load(PrefabPath + prefabName), UIRoot) as GameObject;
                ui = go.GetComponent<BaseUI>();
                ui.page = page;
                pages[page] = ui;
            }
            else
            {
                ui.transform.SetAsLastSibling();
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

        // The device back key goes to the page on top: the last open page under the UI root.
        private void Update()
        {
            if (root == null || !root.interactable || !Input.GetKeyDown(KeyCode.Escape))
            {
                return;
            }
            for (int i = root.transform.childCount - 1; i >= 0; i--)
            {
                BaseUI ui = root.transform.GetChild(i).GetComponent<BaseUI>();
                if (ui != null && ui.gameObject.activeSelf)
                {
                    ui.OnKeyBackPressed();
                    return;
                }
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
