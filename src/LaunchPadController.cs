/*
 * Runs the launch pad's upgrade UI. SetLaunchPadButtonText refreshes the level label, the upgrade
 * button and which panel shows, and computes the filler bar value that LaunchPadFillerBarAmount
 * exposes. UpdateFillerBar and SetBonusLevel share counter, previousIndex and currentUnlockIndex:
 * SetBonusLevel finds the bonus band that holds the level and its fill per level, and
 * UpdateFillerBar turns the levels gained inside that band into a percentage. The popup buttons
 * and the upgrade button raise ShowLaunchPadPopupEvent, end the upgrade tutorial highlight and
 * recompute the bar. ShowLaunchPadUpgradeTutorial raises the upgrade button above other UI and
 * later removes that again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LaunchPadController : MonoBehaviour
{
    public delegate void LaunchPadDelegate();
    public static event LaunchPadDelegate ShowLaunchPadPopupEvent;
    public static event LaunchPadDelegate OnUpgradeLaunchPadEvent;
    public static event LaunchPadDelegate OnUpdateTutorialStepEvent;
    
    private ProgressBar.ProgressBarBehaviour amountBar;
    private double launchPadProfit;
    public double tempLaunchPadProfit;

    [SerializeField] GameObject launchPadUpgradePanel;
    [SerializeField] GameObject launchPadMaxLevelPanel;
    [SerializeField] GameObject launchPadAlert;
    [SerializeField] GameObject launchUpgradeTutorial;
    [SerializeField] GameObject waitForRocketTutorial;
    [SerializeField] Button upgradeButton;
    [SerializeField] List<Button> showPopupButtons;
    [SerializeField] Text launchPadButtonText;
    [SerializeField] Image disabledImage;
    [SerializeField] DOTweenAnimation upgradeButtonScaleAnim;
   

    int launchPadBaseAmount;
    float launchPadFillerBarMultiplyer = 10f;
    float launchPadFillerBarAmount;
    /// <summary>
    /// Upper bound of the current bonus band, set by SetBonusLevel; 10 is the bound used for every
    /// level below 10.
    /// </summary>
    int currentUnlockIndex = 10;
    public void SetLaunchPadButtonText(int launchPadLevel, int amountMultiplier, double launchPadUpgradeCost, bool enableUpgradeButton)
    {
        InitLaunchPad(launchPadLevel);
        // The multiplier passed here is replaced inside UpdateFillerBar by SetBonusLevel's result.
        launchPadFillerBarAmount = UpdateFillerBar(launchPadLevel, null, launchPadFillerBarMultiplyer);
        
        Font font = null;
        launchPadButtonText.text = Facade.I.Localization.GetWord("level", ref font) + " " + launchPadLevel;
        launchPadButtonText.font = font;

        upgradeButton.interactable = enableUpgradeButton;
        disabledImage.gameObject.SetActive(!enableUpgradeButton);

        // At or above the max level, the max-level panel replaces the upgrade panel.
        if(launchPadLevel >= DiggerJConstants.Constants.launchPadMaxLevel)
        {
            launchPadUpgradePanel.SetActive(false);
            launchPadMaxLevelPanel.SetActive(true);
        }
        else {
            launchPadUpgradePanel.SetActive(true);
            launchPadMaxLevelPanel.SetActive(false);
        }

        // Below the max level, the upgrade panel is shown from level 2 on, or at level 1 once the
        // tutorial has reached FirstShaftUpgrade. It relies on the enum's declaration order.
        launchPadUpgradePanel.SetActive(launchPadLevel < DiggerJConstants.Constants.launchPadMaxLevel && (launchPadLevel > 1 || Singleton<GameController>.Instance.gameState.tutorialStep >= GameController.TutorialStep.FirstShaftUpgrade));
    }

    public float LaunchPadFillerBarAmount
    {
        get{
            return launchPadFillerBarAmount;
        }
    }

    private void InitLaunchPad(int baseAmount)
    {
        this.launchPadBaseAmount = baseAmount;
    }

    int counter;
    int previousIndex;
    float fillerBarAmount;

    /// <summary>
    /// Returns a fill amount in percent. Below level 10 it is level × 10, for example level 7 gives
    /// 70. From level 10 on it is (level − band start) × the band's fill. For example, with a band
    /// from 10 to 20 and a fill of 10, level 15 gives 50.
    /// </summary>
    float UpdateFillerBar(int amountHas, ProgressBar.ProgressBarBehaviour amountBar, float fillerBarMultiplyer)
    {
        fillerBarMultiplyer = SetBonusLevel(amountHas);

        if (this.currentUnlockIndex >= 0)
        {
            counter = amountHas - previousIndex;
            float amount;

            if(amountHas < 10) {
                amount = amountHas * fillerBarMultiplyer;
            } else {
                amount = counter * fillerBarMultiplyer;
            }

            fillerBarAmount = amount;

            // At or above the max level, the raw amount is returned without the reset below.
            if(amountHas >= DiggerJConstants.Constants.launchPadMaxLevel) {
                return fillerBarAmount;
            }
                
            // A full bar drops to 0 unless the level is already past the band's upper bound, in
            // which case the amount is worked out again from the band start.
            if (amount >= 100)
            {
                fillerBarAmount = 0;

                if (counter + previousIndex > currentUnlockIndex)
                {
                    fillerBarMultiplyer = SetBonusLevel(amountHas);

                    counter = amountHas - previousIndex;

                    amount = counter * fillerBarMultiplyer;

                    fillerBarAmount = amount;
                }
                else
                {
                    counter = 0;
                }

                SetBonusLevel(amountHas);

                return fillerBarAmount;
            }
        }

        // Reached when the bar is under 100; the shared band state goes back to its level-1
        // defaults, and the next call rebuilds it through SetBonusLevel.
        counter = 0;
        currentUnlockIndex = 10;
        previousIndex = 0;

        return fillerBarAmount;
    }	

    public void ShowLaunchPadUpgradeTutorial(bool show)
    {
        if (show) {
            Facade.I.Popups.HidePopup();
            if (graphicRaycaster == null) { 
                // Adding a GraphicRaycaster also adds the Canvas it requires, so the button gets
                // its own canvas on the Tutorial layer and sorts above the rest of the UI.
                graphicRaycaster = upgradeButton.gameObject.AddComponent<GraphicRaycaster>();
                Canvas upgradeCanvas = graphicRaycaster.GetComponent<Canvas>();
                upgradeCanvas.overrideSorting = true;
                upgradeCanvas.sortingOrder = 2;
                upgradeCanvas.sortingLayerName = "Tutorial";
                upgradeButtonScaleAnim.DOPlayById("upgradeButtonScaleAnim");
                launchPadUpgradePanel.SetActive(true);
            }
        }
        else {
            // The hide path runs on every popup open, so each open sets this arrow step and raises
            // OnUpdateTutorialStepEvent, whether or not the tutorial was showing.
            Singleton<GameController>.Instance.gameState.arrowTutorial = TutorialController.Arrowtutorial.ShowLaunchPadInfoPopup;
            if (OnUpdateTutorialStepEvent != null)
            {
                OnUpdateTutorialStepEvent.Invoke();
            }
            // Removes the raycaster and canvas added on show. Unity's == null is true for a
            // destroyed component, so the next show adds them again.
            Destroy(upgradeButton.gameObject.GetComponent<GraphicRaycaster>());
            Destroy(upgradeButton.gameObject.GetComponent<Canvas>());
            upgradeButtonScaleAnim.DOPause();
            upgradeButton.transform.localScale = Vector3.one;
        }
    }

    GraphicRaycaster graphicRaycaster;

    public void ShowLaunchPadAlert(bool show)
    {
        launchPadAlert.SetActive(show);
    }

    public bool ShowingLaunchPadUpgradeTutorial()
    {
        return launchUpgradeTutorial.activeSelf;
    }

    public void ShowWaitForRocketTutorial(bool show)
    {
        waitForRocketTutorial.SetActive(show);
    }

    public bool ShowingWaitForRocket()
    {
        return waitForRocketTutorial.activeSelf;
    }

    /// <summary>
    /// Returns the fill per level for currentLevel and moves the band bounds into the shared
    /// fields. Each band's Value[0] is inclusive and Value[1] exclusive. Every pair is checked, so
    /// the last match wins. If no band matches, the result is 10 and the fields keep their old
    /// values.
    /// </summary>
    float SetBonusLevel(int currentLevel)
    {
        float multiplyer = 10f;

        if (currentLevel < 10)
        {
            currentUnlockIndex = 10;

            return multiplyer;
        }

        foreach (KeyValuePair<int, int[]> pair in DiggerJConstants.Constants.launchPadBonusLevelAmounts)
        {
            if (currentLevel >= pair.Value[0] && currentLevel < pair.Value[1])
            {
                currentUnlockIndex = pair.Value[1];
                previousIndex = pair.Value[0];
                multiplyer = DiggerJConstants.Constants.launchPadBonusLevelfillerAmounts[pair.Key];
            } 
        }

        return multiplyer;
    }

    public void ResetLaunchPadFillerAmount()
    {
        // Only the band state is reset here; fillerBarAmount keeps its last value.
        SetBonusLevel(launchPadBaseAmount);
    }

    //------------------------------------------------
    // Event Listeners
    //------------------------------------------------

    private void ShowLaunchPadPopup()
    {
        if(ShowLaunchPadPopupEvent != null) {
            ShowLaunchPadPopupEvent();
        }
       
        ShowLaunchPadUpgradeTutorial(false);
        UpdateFillerBar(launchPadBaseAmount, null, launchPadFillerBarMultiplyer);
    }

    private void OnUpgradeButtonClicked()
    {
        ShowLaunchPadPopup();
    }

    //------------------------------------------------
    // Lifecycle Methods
    //------------------------------------------------

    void Awake()
    {
        this.showPopupButtons.ForEach(delegate (Button button)
        {
            button.onClick.AddListener(ShowLaunchPadPopup);
        });

        this.upgradeButton.onClick.AddListener(OnUpgradeButtonClicked);

        // The upgrade button must carry a LongPress component, or GetComponent returns null and
        // this line throws.
        upgradeButton.GetComponent<LongPress>().pressedEvent += OnUpgradeButtonClicked;
    }

    private void Start()
    {
        UpdateFillerBar(launchPadBaseAmount, null, launchPadFillerBarMultiplyer);
    }
}
