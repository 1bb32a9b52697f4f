/*
 * Shows one mine shaft's stats and an upgrade preview in an animated popup, and reports button
 * presses to a handler the caller supplies. A caller fills every label through Initilize. It
 * formats the current values, the gain an upgrade would bring and the upgrade cost, and it decides
 * whether the upgrade button is usable from the shared game state's total cash. Button listeners
 * are attached once in Awake. The upgrade press comes through the public pointer-down and
 * pointer-up methods. The multiplier button changes the shared multiplier and asks the business at
 * the stored shaft index to refresh this popup.
 */
using PlayFab;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DiggerJConstants;

public class MineInfoPopup : SimpleAnimatedPopup
{
    public delegate void MineInfoHandler(Result result);
    
    /// <summary>
    /// Values passed to the handler: UpgradeButton on an upgrade press, OkButton just before
    /// hiding, and AmountMultiplier just before the shared multiplier is changed.
    /// </summary>
    public enum Result
    {
        UpgradeButton,
        OkButton,
        AmountMultiplier
    }

    [SerializeField]
    private GameObject mineUpgradePanel;
    [SerializeField]
    private GameObject mineMaxLevelPanel;
    [SerializeField]
    private Text mineIndexText;
    [SerializeField]
    private ProgressBar.ProgressBarBehaviour progressBarAmount;
    [SerializeField]
    private Text mineLeveText;
    [SerializeField]
    private Text mineCoinUpgradeText;
    [SerializeField]
    private Text mineLevelUpgradeCostText;
    [SerializeField]
    private Text mineLevelUpgradeCostSuffixText;
    [SerializeField]
    private Button upgradeButton;
    [SerializeField]
    private Button amountMultiplierButton;
    [SerializeField]
    private Image multiplierx1;
    [SerializeField]
    private Image multiplierx10;
    [SerializeField]
    private Image multiplierx100;
    [SerializeField]
    private Image multiplierxMax;
    [SerializeField]
    private Image upgradeDisabledImage;
    [SerializeField]
    private Text mineUpgradeAmountText;
    [SerializeField]
    private Text extractPerSecText;
    [SerializeField]
    private Text extractPerSecUpgradeText;
    [SerializeField]
    private Text drillbotCountText;
    [SerializeField]
    private Text drillbotCountUpgradeText;
    [SerializeField]
    private Text drillbotFlySpeedText;
    [SerializeField]
    private Text drillbotFlySpeedUpgradeText;
    [SerializeField]
    private Text drillbotCapacityText;
    [SerializeField]
    private Text drillbotCapacityUpgradeText;
    [SerializeField]
    private Text drillbotExtractPerSecText;
    [SerializeField]
    private Text drillbotExtractPerSecUpgradeText;

    [SerializeField]
    private Button okButton;

    /// <summary>
    /// Kept from Initilize so the multiplier button can reach the matching entry of the
    /// controller's Businesses list, so it must be a valid index there.
    /// </summary>
    private int shaftIndex;
    private MineInfoHandler mineInfoHandler;

    /// <summary>
    /// Calls the handler only when one is set, so the popup still works with no listener.
    /// </summary>
    private void SetResult(Result result)
    {
        if (mineInfoHandler != null)
            mineInfoHandler(result);
    }
    
    /// <summary>
    /// Must run before the multiplier button is used, since that path reads shaftIndex. Each "+"
    /// label shows the upgraded value minus the current one; for example, extractPerSec 5 and
    /// extractionPerSecUpgrade 8 format the difference 3.
    /// </summary>
    public void Initilize(int shaftIndex, float fillerBarAmount, string mineCurrentLevelText, int mineBonusCoin, double upgradeCost
    , string upgradeCostSuffixText, int upgradeAmount, double extractPerSec, double extractionPerSecUpgrade, int minersCount, int minersCountUpgrade
    , double minerWalkSpeed, double minerWalkSpeedUpgrade, double drillBotCapacity, double drillBotCapacityUpgrade, double minerExtractionPerSec
    , double minerExtractionPerSecUpgrade, bool affordToUpgrade, bool isMaxLevel, MineInfoHandler mineInfoHandler)
    {
        this.shaftIndex = shaftIndex;
        // The index is zero-based, so shaftIndex 0 is shown as " #1".
        mineIndexText.SetLocalizedTextWithString("mine", " #" + (shaftIndex + 1), false);
        
        progressBarAmount.SetFillerSizeAsPercentage(fillerBarAmount);
        mineLeveText.text = mineCurrentLevelText;
        
        // A bonus of zero is displayed as "+ 2" instead.
        if (mineBonusCoin == 0)
            mineBonusCoin = 2;

        mineCoinUpgradeText.text = "+ " + mineBonusCoin.ToString();
        
        // The cost is formatted twice with different flags: the first result fills the number
        // label, and the second is localized into the separate suffix label.
        mineLevelUpgradeCostText.text = (NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(upgradeCost, false, true, 1000d)));
        mineLevelUpgradeCostSuffixText.SetLocalizedText(NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(upgradeCost, true, false, 1000d)));

        mineUpgradeAmountText.text = "x" + upgradeAmount.ToString();
        
        extractPerSecText.text = NumberUtils.StripZeroDecimal(NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(extractPerSec, false, false, 1000000d)));
        extractPerSecUpgradeText.text = "+ " + NumberUtils.StripZeroDecimal(NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(extractionPerSecUpgrade - extractPerSec, false, false, 1000000d)));
        
        drillbotCountText.text = minersCount.ToString();
        drillbotCountUpgradeText.text = "+ " + NumberUtils.StripZeroDecimal(NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(minersCountUpgrade - minersCount, false, false, 1000000d)));
        
        drillbotFlySpeedText.text = NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(minerWalkSpeed, false, false, 1000000d));
        drillbotFlySpeedUpgradeText.text = "+ " + NumberUtils.StripZeroDecimal(NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(minerWalkSpeedUpgrade - minerWalkSpeed, false, false, 1000000d)));
        
        drillbotCapacityText.text = NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(drillBotCapacity, false, false, 1000000d));
        drillbotCapacityUpgradeText.text = "+ " + NumberUtils.StripZeroDecimal(NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(drillBotCapacityUpgrade - drillBotCapacity, false, false, 1000000d)));
        
        drillbotExtractPerSecText.text = NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(minerExtractionPerSec, false, false, 1000000d));
        drillbotExtractPerSecUpgradeText.text = "+ " + NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(minerExtractionPerSecUpgrade - minerExtractionPerSec, false, false, 1000000d));
        
        // During the arrow-tutorial step for this popup, the upgrade button's Canvas is moved to
        // the "Tutorial" sorting layer. The button object needs a Canvas component, or
        // GetComponent returns null and this line throws.
        if(Singleton<GameController>.Instance.gameState.arrowTutorial == TutorialController.Arrowtutorial.ShowMineInfoPopup){
            upgradeButton.gameObject.GetComponent<Canvas>().sortingLayerName = "Tutorial";
        }


        // At max level the upgrade panel is swapped for the max-level panel, and all six "+" gain
        // labels are hidden.
        if (isMaxLevel)
        {
            SetMineMaxLevelPanelEnable(true);
            
            mineCoinUpgradeText.gameObject.SetActive(false);
            extractPerSecUpgradeText.gameObject.SetActive(false);
            drillbotCountUpgradeText.gameObject.SetActive(false);
            drillbotFlySpeedUpgradeText.gameObject.SetActive(false);
            drillbotCapacityUpgradeText.gameObject.SetActive(false);
            drillbotExtractPerSecUpgradeText.gameObject.SetActive(false);
        }

        upgradeButton.interactable = affordToUpgrade;

        // Passing a null handler leaves any handler set by an earlier call in place.
        if (mineInfoHandler != null)
            this.mineInfoHandler = mineInfoHandler;

        // This comparison sets the button's final state. The button is usable only when the cost
        // is strictly below total cash, so a cost equal to cash disables it and shows the disabled
        // overlay.
        upgradeButton.interactable = upgradeCost < Singleton<GameController>.Instance.gameState.totalCash;
        upgradeDisabledImage.gameObject.SetActive(!upgradeButton.interactable);

        updateAmountMultiplierLabel();
    }

    /// <summary>
    /// The upgrade result is reported on press, not on click. The button shrinks to 0.9 scale over
    /// 0.15 seconds, and UpgradeButtonPointerUp scales it back to 1.
    /// </summary>
    public void UpgradeButtonPointerDown()
    {
        if (upgradeButton.interactable)
        {
            SetResult(Result.UpgradeButton);
            
            AudioManager.instance.PlaySound("UI_Click_01");
            
            upgradeButton.transform.DOScale(0.9f, 0.15f);
        }
    }

    public void UpgradeButtonPointerUp()
    {
        if (upgradeButton.interactable)
            upgradeButton.transform.DOScale(1f, 0.15f);
    }

    /// <summary>
    /// Shows exactly one badge for 1, 10 or 100, and the Max badge for 0; any other multiplier
    /// value hides all four.
    /// </summary>
    private void updateAmountMultiplierLabel()
    {
        multiplierx1.gameObject.SetActive(Singleton<GameController>.Instance.gameState.amountMultiplier == 1);
        multiplierx10.gameObject.SetActive(Singleton<GameController>.Instance.gameState.amountMultiplier == 10);
        multiplierx100.gameObject.SetActive(Singleton<GameController>.Instance.gameState.amountMultiplier == 100);
        multiplierxMax.gameObject.SetActive(Singleton<GameController>.Instance.gameState.amountMultiplier == 0);
    }

    private void SetMineMaxLevelPanelEnable(bool enable)
    {
        mineUpgradePanel.SetActive(!enable);
        mineMaxLevelPanel.SetActive(enable);
    }

    private void OnUpgradeButtonClicked()
    {
        
    }
    
    private void OnOKButtonClicked()
    {
        SetResult(Result.OkButton);
        Hide();
    }

    /// <summary>
    /// Order matters here. The shared multiplier changes first, then the badges read the new value,
    /// affordability is recounted for this shaft, and finally the business at shaftIndex is asked
    /// to update its mine shaft popup.
    /// </summary>
    private void OnAmountMultiplierButtonClicked()
    {
        SetResult(Result.AmountMultiplier);
        
        Singleton<GameController>.Instance.changeAmountMultiplier();
        updateAmountMultiplierLabel();
        Singleton<GameController>.Instance.updateNumCanAfford(shaftIndex);
        Singleton<GameController>.Instance.Businesses[shaftIndex].UpdateMineShaftPopup();
    }

    private void Awake()
    {
        // A placeholder fill of 24, which Initilize overwrites with the real amount.
        progressBarAmount.SetFillerSizeAsPercentage(24);
        upgradeButton.onClick.AddListener(OnUpgradeButtonClicked);
        okButton.onClick.AddListener(OnOKButtonClicked);
        amountMultiplierButton.onClick.AddListener(OnAmountMultiplierButtonClicked);
    }
}
