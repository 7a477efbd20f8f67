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

        public virtual void OnKeyBackPressed()
        {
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
