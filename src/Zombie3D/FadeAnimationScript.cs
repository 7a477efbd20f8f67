/*
 * Keeps one black full-screen Image whose CanvasGroup alpha a coroutine moves to 1 or 0 over a
 * given time, then invokes a callback. GetInstance builds it on first use. The object is not kept
 * across scene loads, so after a load the destroyed instance compares equal to null and a fresh,
 * clear one is built.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Zombie3D
{
    /// <summary>
    /// Black screen cover that fades in or out and then calls back. It belongs to the current scene,
    /// so a scene that was left while black starts clear.
    /// </summary>
    public class FadeAnimationScript : MonoBehaviour
    {
        private const float DefaultTime = 0.5f;

        private static FadeAnimationScript instance;

        private CanvasGroup canvasGroup;

        public static FadeAnimationScript GetInstance()
        {
            if (instance == null)
            {
                GameObject go = new GameObject("FadeAnimation");
                go.AddComponent<Image>().color = Color.black;
                instance = go.AddComponent<FadeAnimationScript>();
                instance.canvasGroup = go.AddComponent<CanvasGroup>();
                instance.canvasGroup.alpha = 0f;
            }
            return instance;
        }

        public void FadeInBlack(NoneParamDelegate onComplete)
        {
            FadeInBlack(DefaultTime, onComplete);
        }

        public void FadeInBlack(float time, NoneParamDelegate onComplete)
        {
            StartCoroutine(Fade(1f, time, onComplete));
        }

        public void FadeOutBlack(float time, NoneParamDelegate onComplete)
        {
            StartCoroutine(Fade(0f, time, onComplete));
        }

        IEnumerator Fade(float targetAlpha, float time, NoneParamDelegate onComplete)
        {
            float startAlpha = canvasGroup.alpha;
            for (float t = 0f; t < time; t += Time.deltaTime)
            {
                // Lerps from the alpha at the start, so a fade begun mid-way goes on from there:
                // with start 0, target 1 and time 0.5, t of 0.25 gives alpha 0.5.
                canvasGroup.alpha = Mathf.Lerp(startAlpha, targetAlpha, t / time);
                yield return null;
            }
            // Sets the exact target because the last step stops short of it. With a time of 0 or
            // less the loop is skipped, and this line and the callback run before StartCoroutine
            // returns.
            canvasGroup.alpha = targetAlpha;
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
