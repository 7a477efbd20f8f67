/*
 * Floating text label: once given a string, it moves upward and fades out through DOTween tweens,
 * then deactivates and destroys its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Zombie3D;
using DG.Tweening;

public class FlagText : MonoBehaviour {

    public Text content;
    public CanvasGroup canvasGroup;


    [CNNameAttribute("上移距离")]
    public float deltaY = 30;
    [CNNameAttribute("上移时间")]
    public float _time=2;
    [CNNameAttribute("淡出延时")]
    public float _delay=1;
    

 
    public void SetString(string s)
    {
        content.text = s;
        DoAction();
    }

    /// <summary>
    /// ContextMenu lets the animation be tested from the inspector without calling SetString.
    /// </summary>
    [ContextMenu("测试")]
    void DoAction()
    {
        transform.DOLocalMoveY(transform.localPosition.y + deltaY, _time).OnComplete(OnMoveComplete);
        // The fade waits _delay and then runs for _time - _delay, so with the defaults (2, 1) it
        // runs from 1s to 2s and ends with the move. _delay must stay below _time for the fade to
        // last any time at all.
        canvasGroup.DOFade(0, _time - _delay).SetDelay(_delay);
    }

    void OnMoveComplete()
    {
        gameObject.SetActive(false);
        UnityEngine.Object.Destroy(gameObject);
    }

}
