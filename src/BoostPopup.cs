/*
 * Shows either a cash reward or a boost countdown, with buttons to watch an ad or close. When
 * cashAmount is positive, Initialize shows the cash area. Otherwise it shows the minutes area, and
 * a positive time starts a coroutine that rewrites the timer label each second from
 * GameController's remaining boost time. The ad button hides the popup and then raises the static
 * WatchAdEvent. The close button hides it after moving videoWatched from 0 to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DiggerJConstants;

public class BoostPopup : SimpleAnimatedPopup
{
    public delegate void BoostDelegate();
    public static event BoostDelegate WatchAdEvent;

    [SerializeField] private RectTransform boostPanelRect;
    [SerializeField] private Text boostTimeText;
    [SerializeField] private GameObject minutesArea;
    [SerializeField] private GameObject cashArea;
    [SerializeField] private Text cashText;
    [SerializeField] private Text earningsText;
    [SerializeField] private Button watchAdButton;
    [SerializeField] private Button closeButton;

    public void Initialize(double cashAmount, double time)
    {
        if(cashAmount > 0)
        {
            minutesArea.SetActive(false);
            cashArea.SetActive(true);

            // The amount is formatted twice with different flags: one result is the text to
            // localize, and the other, followed by a space, is the string combined with it.
            Utilities.SetLocalizedTextWithString(this.cashText, NumberUtils.GetNumberString(cashAmount, true), NumberUtils.GetNumberString(cashAmount, false, true) + " ", true);
            this.earningsText.text = string.Empty;
        }
        else
        {
            minutesArea.SetActive(true);
            cashArea.SetActive(false);
            // With zero or negative time the boost panel is hidden and no timer runs.
            if (time > 0)
            {
                this.StartCoroutine(this.BoostTimer(time));

                this.boostPanelRect.gameObject.SetActive(true);
            }
            else
                this.boostPanelRect.gameObject.SetActive(false);
		
			// The double-earnings line is only written in the minutes branch. The cash branch
			// clears it.
			Utilities.SetLocalizedTextWithString(this.earningsText, "double-earnings", "!", false);
        }
    }

    IEnumerator ChangeAdButtonLayer()
    {
        //get canvas and raycaster components
        GraphicRaycaster raycaster = this.watchAdButton.gameObject.AddComponent<GraphicRaycaster>();

        //have to wait or else it doesnt work
        yield return null;

        //modify their sorting order
        Canvas canvas = raycaster.GetComponent<Canvas>();
        canvas.overrideSorting = true;
        raycaster.GetComponent<Canvas>().sortingLayerName = "Tutorial";
        raycaster.GetComponent<Canvas>().sortingOrder = 2;
    }

    IEnumerator BoostTimer(double time)
    {
        // The remaining time is checked before each one-second wait, so the label keeps its old
        // text for the first second. The last write can show zero just before the loop ends.
        while (GameController.Instance.GetBoostTime() > 0)
        {
            yield return new WaitForSeconds(1);
            
            // isDay depends on the time passed to Initialize, not on the remaining time, so the
            // format chosen at the start holds for the whole countdown.
            bool isDay = time >= Constants.dayInSeconds;
            this.boostTimeText.text = NumberUtils.TimeFormat(GameController.Instance.GetBoostTime(), isDay, false);
        }
    }

    private void OnWatchAdButtonClicked()
    {
        Hide();
        
        // The event is static, so every subscriber hears it from any BoostPopup. The popup is
        // already hiding when it fires.
        if (BoostPopup.WatchAdEvent != null)
            BoostPopup.WatchAdEvent();
    }

    private void OnCloseButtonClicked()
    {
        // Only a zero count is raised, to 1. Higher counts are left as they are.
        if (GameController.Instance.gameState.videoWatched == 0)
            GameController.Instance.gameState.videoWatched++;

        Hide();   
    }

    private void Awake()
    {
        this.watchAdButton.onClick.AddListener(OnWatchAdButtonClicked);
        this.closeButton.onClick.AddListener(OnCloseButtonClicked);
    }
}
