/*
 * Fades a CanvasGroup's alpha: Awake hides mainPanel, and FadeIn or FadeOut starts a coroutine
 * that moves alpha from its current value to 1 or 0 over fadeDuration seconds, one step per frame.
 */
using System.Collections;
using UnityEngine;

public class AnimationsManagement : MonoBehaviour
{
    public bool isFaded;
    public float fadeDuration;

    public CanvasGroup mainPanel;


    void Awake()
    {
        isFaded = false;
        fadeDuration = 0.7f;
        mainPanel.alpha = 0;
    }

    public void FadeIn()
    {
        StartCoroutine(DoFade(mainPanel, mainPanel.alpha, 1));
    }

    public void FadeOut()
    {
        StartCoroutine(DoFade(mainPanel, mainPanel.alpha, 0));
    }

    public IEnumerator DoFade(CanvasGroup canvGroup, float start, float end)
    {

        float counter = 0f;

        while(counter <= fadeDuration)
        {
            counter += Time.deltaTime;
            // Mathf.Lerp clamps t to 1, so overshooting on the last frame still lands exactly on
            // the end value.
            canvGroup.alpha = Mathf.Lerp(start,end, counter / fadeDuration);
            yield return null;
        }
    }

}
