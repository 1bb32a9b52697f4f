/*
 * Runs the rocket's repeating countdown. Initialize gets the wait in seconds from GameController
 * and starts loadingIndicator, which fills progressImage from 0 in 0.05 s steps. When the wait
 * runs out, ResetProgress takes up any time set by UpdateRotationTime, reports
 * ProgressRotationFinish to the handler and starts the light blinking. AnimateLight chains nine
 * blinks through tween callbacks and then starts the countdown again, so the cycle repeats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LaunchPadTimerController : MonoBehaviour
{
    public enum Result {
		ProgressRotationFinish = 0
	}

    public delegate bool TimerHandler(Result result);

    private TimerHandler timerHandler;

    [SerializeField] Image progressImage;
    [SerializeField] Transform light;

    /// <summary>
    /// Replaced in Initialize before the first countdown starts.
    /// </summary>
    private float rotationTime = DiggerJConstants.Constants.rocketWaitTime;

    private float updatedRotateTime = 50f;

    private int lightAnimationCount;

    public void Initialize(float timeToDecrease)
    {
        rotationTime = (float)Singleton<GameController>.Instance.RocketWaitSeconds(timeToDecrease);
        updatedRotateTime = rotationTime;

        StartCoroutine(loadingIndicator(rotationTime, 0.05f));
    }

    public void UpdateRotationTime(float timeToDecrease)
    {
        // The new wait only takes effect at the next cycle, when ResetProgress copies it into
        // rotationTime; a running countdown keeps its old wait.
        updatedRotateTime = (float)Singleton<GameController>.Instance.RocketWaitSeconds(timeToDecrease);
    }

    //------------------------------------------------
    // Event Listeners
    //------------------------------------------------

    public void SetTimerHandler(TimerHandler timerHandler)
    {
        this.timerHandler = timerHandler;
    }

    //------------------------------------------------
    // Private Methods
    //------------------------------------------------

    private void SetResult(Result result)
    {
        if (this.timerHandler != null)
        {
            this.timerHandler(result);
        }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        lightAnimationCount = 1;
    }

    private void ResetProgress()
    {
        rotationTime = updatedRotateTime;
        
        SetResult(Result.ProgressRotationFinish);
        EnableLight(true);
        // AnimateLight decrements before it checks, so a count of 10 gives nine blinks of 0.4 s
        // each, about 3.6 s, before the next countdown.
        lightAnimationCount = 10;
        AnimateLight();
    }

    private void AnimateLight()
    {
        if (light == null) {
            return;
        }

        lightAnimationCount--;

        if(lightAnimationCount > 0) {
            Sequence blinkSequence = DOTween.Sequence();
            // Each blink's completion calls AnimateLight again, which builds the next blink, so
            // the blinks run one after another and not at the same time.
            blinkSequence.Append(light.DOScale(new Vector3(0, 0, 0), .2f)).Append(light.DOScale(new Vector3(1, 1, 1), .2f)).OnComplete(() => {
                AnimateLight();
            });
        } else {
            StartCoroutine(loadingIndicator(rotationTime, 0.05f));
            EnableLight(false);
        }
    }
   
    private void EnableLight(bool enable) {
        if(light == null) {
            return;
        }
        light.gameObject.SetActive(enable);
    }

    IEnumerator loadingIndicator(float waitTime, float frequency)
    {
        float time = waitTime;

        // Reset loading indicator
        if (this.progressImage != null)
        {
            this.progressImage.fillAmount = 0;
        }

        // Loop through the indicator
        while (time >= 0)
        {
            // Yield for a certain amount of seconds!
            yield return new WaitForSeconds(frequency);
            time -= frequency;

            // Update the loading indicator
            if (this.progressImage != null)
            {
                this.progressImage.fillAmount += (frequency / waitTime);
            }
        }

        // Reset loading indicator
        this.ResetProgress();
    }
}
