/*
 * Tutorial overlay with four steps. RefreshPage turns on the step given in param[0]. For steps 2
 * to 4 it also moves one named object of the current UI, gun1, upgrade or btnStart, into that
 * step's object so it is drawn together with that step. The step handlers advance the overlay, and
 * step 3's handler returns upgrade to the SelectGun(Clone) object.
 */
using UnityEngine;
using Zombie3D;

public class UITeach : BaseUI
{
    public GameObject step01;
    public GameObject step02;
    public GameObject step03;
    public GameObject step04;

    public void OnBackPressed()
    {
        Singleton<SoundManager>.Instance.PlayEffect(Singleton<ResourceConfigScript>.Instance.btnAudio);
        // Plays the button sound, then hides this page.
        Singleton<UIMgr>.Instance.HideUI(page, true);
    }

    public void OnClickGet()
    {
        Singleton<UIMgr>.Instance.HideUI(page, true);
    }

    public override void RefreshPage(params int[] param)
    {
        // The ad request's callback does nothing.
        GameApp.ShowAdAndVideo((int)page, (result,adType,code,cdTime)=>{
        });
        // Any value other than 1 to 4 shows no step.
        switch (param[0])
        {
            case 1:
                step01.SetActive(true);
                break;
            case 2:
                step02.SetActive(true);
                // GameObject.Find searches only active objects by name.
                RectTransform _gun1 = GameObject.Find("gun1").GetComponent<RectTransform>();
                Vector2 _pivot = _gun1.pivot;
                Vector2 _sizeDelta = _gun1.sizeDelta;
                Vector3 _position = _gun1.anchoredPosition3D;
                // SetParent keeps the world position by default, which changes the local values.
                // Scale, size, pivot and anchored position are therefore set again afterwards, so
                // the anchored values match those it had under its old parent.
                _gun1.SetParent(step02.transform);
                _gun1.localScale = Vector3.one;
                _gun1.sizeDelta = _sizeDelta;
                _gun1.pivot = _pivot;
                _gun1.anchoredPosition3D = _position;
                break;
            case 3:
                step03.SetActive(true);
                RectTransform _upgrade = GameObject.Find("upgrade").GetComponent<RectTransform>();
                Vector2 _pivot2 = _upgrade.pivot;
                Vector2 _sizeDelta2 = _upgrade.sizeDelta;
                Vector3 _position2 = _upgrade.anchoredPosition3D;
                _upgrade.SetParent(step03.transform);
                _upgrade.localScale = Vector3.one;
                _upgrade.sizeDelta = _sizeDelta2;
                _upgrade.pivot = _pivot2;
                _upgrade.anchoredPosition3D = _position2;
                break;
            case 4:
                step04.SetActive(true);
                RectTransform _btnstart = GameObject.Find("btnStart").GetComponent<RectTransform>();
                Vector2 _pivot3 = _btnstart.pivot;
                Vector2 _sizeDelta3 = _btnstart.sizeDelta;
                Vector3 _position3 = _btnstart.anchoredPosition3D;
                _btnstart.SetParent(step04.transform);
                _btnstart.localScale = Vector3.one;
                _btnstart.sizeDelta = _sizeDelta3;
                _btnstart.pivot = _pivot3;
                _btnstart.anchoredPosition3D = _position3;
                break;
        }

    }
    public void OnclickStep01()
    {
        step01.SetActive(false);
        step02.SetActive(true);
        // Here gun1 is moved without restoring its layout values.
        GameObject.Find("gun1").transform.SetParent(step02.transform);
    }

    public void OnclickStep03()
    {

        // upgrade goes back under SelectGun(Clone), and btnStart is moved into step 4, which is
        // shown next.
        GameObject.Find("upgrade").transform.SetParent(GameObject.Find("SelectGun(Clone)").transform);
        GameObject.Find("btnStart").transform.SetParent(step04.transform);

        step03.SetActive(false);
        step04.SetActive(true);
    }
    /// <summary>
    /// The hardware back key does nothing while the tutorial is shown.
    /// </summary>
    public override void OnKeyBackPressed()
    {

    }
}
