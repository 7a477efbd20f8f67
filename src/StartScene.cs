/*
 * Startup screen. It registers the SDK's package-data handler, initialises the SDK, then loads the
 * Main scene in the background with activation held back. Each frame, Update eases a displayed
 * percentage toward the load progress. When the display reaches 100, it lets the scene activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Zombie3D;

public class StartScene : MonoBehaviour
{
    public Text loadingText; //加载进度

    float targetValue;

    AsyncOperation operation = null;

    float curValue;
    float loadingSpeed = 3;

    void Start()
    {
        GMGSDK.OnGotPackageListDataEvent += Singleton<DynamicData>.Instance.SetServerData;//设置接收数据的方法
        GMGSDK.Init(new SDKCallbackImpl());//初始化SDK对象

        GameApp.SendPageLog(true, UIPage.UINone.ToString(), "UILoading");
        GameApp.SendGPLog("StartGame", "Step0", "IntroLoading");
        loadingText.text = "0";
        if (SceneManager.GetActiveScene().name == "Start")
        {
            StartCoroutine(AsyncLoading());
        }
    }

    IEnumerator AsyncLoading()
    {
        operation = SceneManager.LoadSceneAsync("Main");
        // With activation held, Unity's reported progress stops at 0.9, which Update treats as
        // fully loaded.
        operation.allowSceneActivation = false;
        yield return operation;
    }

    void Update()
    {  
        targetValue = operation.progress;
        if (operation.progress >= 0.9f)
        {
            targetValue = 1.0f;
        }

        if (targetValue != curValue)
        {
            // Eases the display by a fraction of the gap each frame; for example, from 0.5 toward
            // 1 with deltaTime 0.02 it moves to 0.53. The snap below ends the slow tail within
            // 0.01.
            curValue = Mathf.Lerp(curValue, targetValue, Time.deltaTime * loadingSpeed);
            if (Mathf.Abs(curValue - targetValue) < 0.01f)
            {
                curValue = targetValue;
            }
        }
        loadingText.text = ((int)(curValue * 100)).ToString() + "%";
        // Activation waits until the shown percentage reads exactly 100, so the bar visibly
        // finishes first.
        if ((int)(curValue * 100) == 100)
        {
            operation.allowSceneActivation = true;
        }
    }
}
