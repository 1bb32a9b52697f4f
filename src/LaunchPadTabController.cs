/*
 * Fills the launch pad panel with the level, cost, progress bar, bonus coins and the rocket stats
 * next to their upgrade deltas. It reports Ok and Upgrade to a single handler. Initialize writes
 * every label. At max level it swaps in the max-level panel and hides the delta labels. Upgrade is
 * reported from the public pointer-down method rather than from the button's click. The multiplier
 * button cycles GameController's amount multiplier, refreshes the multiplier image and asks
 * GameController to refresh the launch pad popup.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using DG.Tweening;
using ProgressBar;

public class LaunchPadTabController : MonoBehaviour
{
    public delegate void LaunchPadTabHandler(Result result);

    public enum Result
    {
        Ok,
        Upgrade
    }

    [SerializeField] private GameObject launchPadUpgradePanel;
    [SerializeField] private GameObject launchPadMaxLevelPanel;
    [SerializeField] private Text launchPadLeveText;
    [SerializeField] private ProgressBarBehaviour progressBarAmount;
    [SerializeField] private Text launchPadCoinUpgradeText;
    [SerializeField] private Text launchPadLevelUpgradeCostText;
    [SerializeField] private Text launchLevelUpgradeCostSuffixText;
    [SerializeField] private Button upgradeButton;
    [SerializeField] private Button amountMultiplierButton;
    [SerializeField] private Image multiplierx1;
    [SerializeField] private Image multiplierx10;
    [SerializeField] private Image multiplierx100;
    [SerializeField] private Image multiplierxMax;
    [SerializeField] private Image upgradeDisabledImage;
    [SerializeField] private Text launchPadUpgradeAmountText;
    [SerializeField] private Text rocketCapacityText;
    [SerializeField] private Text rocketCapacityUpgradeText;
    [SerializeField] private Text TotalTransportText;
    [SerializeField] private Text TotalTransportUpgradeText;
    [SerializeField] private Text rocketLoadPerSecText;
    [SerializeField] private Text rocketLoadPerSecUpgradeText;
    [SerializeField] private Text rocketSpeedText;
    [SerializeField] private Text rocketSpeedUpgradeText;
    [SerializeField] private Button okButton;

    /// <summary>
    /// Only one handler is held, and SetLaunchPadTabHandler replaces any earlier one.
    /// </summary>
    private LaunchPadTabHandler handler;

    public void Initialize(double levelCost, float fillerBarAmount, int bonusCoin, int baseAmount, int upgradeAmount, double rocketCapacity, double rocketCapacityUpgrade, 
        double totalTransport, double totalTransportUpgrade, double rocketLoadPerSec, double rocketLoadPerSecUpgrade, double rocketSpeed, double rocketSpeedUpgrade, 
        bool affordToUpgrade, bool isMaxLevel)
    {
        // The cost is split into a number part and a localized suffix part with the 1000
        // threshold. Each part goes through StripZeroDecimal.
        this.launchPadLevelUpgradeCostText.text = NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(levelCost, false, true, 1000d));
        DiggerJConstants.Utilities.SetLocalizedText(this.launchLevelUpgradeCostSuffixText, NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(levelCost, true, false, 1000d)));

        this.progressBarAmount.SetFillerSizeAsPercentage(fillerBarAmount, false);
      
        // A bonus of 0 falls back to GameController.LaunchPadBonusCoins, so the label never shows
        // "+ 0".
        if (bonusCoin == 0)
            bonusCoin = GameController.LaunchPadBonusCoins;

        this.launchPadCoinUpgradeText.text = "+ " + bonusCoin;
        DiggerJConstants.Utilities.SetLocalizedTextWithString(this.launchPadLeveText, "level", " " + baseAmount, false);
        this.launchPadUpgradeAmountText.text = upgradeAmount.ToString();

        this.rocketCapacityText.text = NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(rocketCapacity));
        // The delta is the upgraded value minus the current one. For example, capacity 100 and
        // upgrade 150 read "+ 50".
        this.rocketCapacityUpgradeText.text = "+ " + NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(rocketCapacityUpgrade - rocketCapacity));
        DiggerJConstants.Utilities.SetLocalizedTextWithString(this.TotalTransportText, "s-char", NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(totalTransport)) + "/", true);

        // Unlike the other upgrade labels, this one shows totalTransportUpgrade itself, not a
        // difference.
        this.TotalTransportUpgradeText.text = "+ " + NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(totalTransportUpgrade));
        DiggerJConstants.Utilities.SetLocalizedTextWithString(this.rocketLoadPerSecText, "s-char", NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(rocketLoadPerSec)) + "/", true);

        this.rocketLoadPerSecUpgradeText.text = "+ " + NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(rocketLoadPerSecUpgrade - rocketLoadPerSec));
        // The speed label is rocketWaitTime minus twice rocketSpeed. The upgrade label is the
        // difference between the upgraded and current values, which reduces to 2 × (rocketSpeed −
        // rocketSpeedUpgrade). For example, speeds 3 and 4 pass −2 to formatting, with no "+ "
        // prefix added.
        this.rocketSpeedText.text = NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(DiggerJConstants.Constants.rocketWaitTime - 2 * rocketSpeed));
        this.rocketSpeedUpgradeText.text = NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(DiggerJConstants.Constants.rocketWaitTime - (2 * rocketSpeedUpgrade) - (DiggerJConstants.Constants.rocketWaitTime - (2 * rocketSpeed))));

        // The disabled overlay is shown exactly when the button is not interactable.
        this.upgradeButton.interactable = affordToUpgrade;
        this.upgradeDisabledImage.gameObject.SetActive(!affordToUpgrade);

        // This needs a Canvas component on the upgrade button. Nothing in this class sets the
        // layer back once the tutorial is Done.
        if (GameController.Instance.gameState.arrowTutorial != TutorialController.Arrowtutorial.Done)
        {
            this.upgradeButton.gameObject.GetComponent<Canvas>().sortingLayerName = "Tutorial";
        }

        // Outside max level, this method neither swaps the panels nor re-shows the delta labels.
        if (isMaxLevel)
        {
            this.SetMineMaxLevelPanelEnable(true);
            this.launchPadCoinUpgradeText.gameObject.SetActive(false);
            this.rocketCapacityUpgradeText.gameObject.SetActive(false);
            this.TotalTransportUpgradeText.gameObject.SetActive(false);
            this.rocketLoadPerSecUpgradeText.gameObject.SetActive(false);
            this.rocketSpeedUpgradeText.gameObject.SetActive(false);
        }
       
        UpdateAmountMultiplierLabel();
    }

    public void SetLaunchPadTabHandler(LaunchPadTabHandler handler)
    {
        this.handler = handler;
    }

    public void UpgradeButtonPointerDown()
    {
        // Upgrade is reported on press, before release, and the button shrinks to 0.9 over 0.15
        // seconds. A non-interactable button neither reports nor animates.
        if (this.upgradeButton.interactable)
        {
            this.SetResult(Result.Upgrade);
			
			AudioManager.instance.PlaySound("UI_Click_01");
			this.upgradeButton.transform.DOScale(0.9f, 0.15f);
        }
    }

    public void UpgradeButtonPointerUp()
    {
        // This restores the scale to 1 only while the button is interactable.
        if (this.upgradeButton.interactable)
        {
            this.upgradeButton.transform.DOScale(1, 0.15f);
        }
    }

    private void UpdateAmountMultiplierLabel()
    {
        // Multiplier values 1, 10 and 100 show their own images, and 0 shows the Max image. Any
        // other value shows none.
        multiplierx1.gameObject.SetActive(GameController.Instance.gameState.amountMultiplier == 1);
        multiplierx10.gameObject.SetActive(GameController.Instance.gameState.amountMultiplier == 10);
        multiplierx100.gameObject.SetActive(GameController.Instance.gameState.amountMultiplier == 100);
        multiplierxMax.gameObject.SetActive(GameController.Instance.gameState.amountMultiplier == 0);
    }

    private void SetMineMaxLevelPanelEnable(bool enable)
    {
        // The upgrade panel and the max-level panel are always shown opposite each other.
        this.launchPadUpgradePanel.SetActive(!enable);
        this.launchPadMaxLevelPanel.SetActive(enable);
    }

    private void SetResult(Result result)
    {
        if (handler != null)
        {
            handler(result);
        }
    }

    private void OnOkButtonClicked()
    {
        SetResult(Result.Ok);
    }

    private void OnUpgradeButtonClicked()
    {
    }

    private void OnAmountMultiplierButtonClicked()
    {
        // The multiplier is changed first so that the label refresh and the popup update both read
        // the new value.
        GameController.Instance.changeAmountMultiplier();
        UpdateAmountMultiplierLabel();
        GameController.Instance.UpdateLaunchPadPopup();
    }

    private void Awake()
    {
        // The upgrade button's click listener does nothing, so upgrades come only from
        // UpgradeButtonPointerDown.
        this.okButton.onClick.AddListener(OnOkButtonClicked);
        this.upgradeButton.onClick.AddListener(OnUpgradeButtonClicked);
        this.amountMultiplierButton.onClick.AddListener(OnAmountMultiplierButtonClicked);
    }
}
