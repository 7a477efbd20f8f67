using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// A page that UIMgr opens from its prefab. RefreshPage gets the ints ShowUI was given.
    /// </summary>
    public class BaseUI : MonoBehaviour
    {
        public UIPage page;
        public AudioClip clip;
        public Camera UICamera;

        internal NoneParamDelegate onCloseCallBack;

        public virtual void RefreshPage(params int[] param)
        {
        }

        // The back key closes the page unless the page says otherwise.
        public virtual void OnKeyBackPressed()
        {
            Singleton<UIMgr>.Instance.HideUI(page, true);
        }

        // Pages that need set-up or clean-up extend these.
        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Runs when UIMgr hides this page.
        /// </summary>
        public void SetOnCloseCallBack(NoneParamDelegate callBack)
        {
            onCloseCallBack = callBack;
        }
    }
}
