/*
 * Hosts a LaunchPadTabController and turns its results into this popup's results for a
 * caller-supplied handler. Initialize forwards every stat to the tab and stores the handler. Awake
 * subscribes to the tab: Ok reports OkButton and hides the popup, while Upgrade reports
 * LaunchPadUpgradeButton and leaves it open, so repeated upgrades are possible. Escape behaves
 * like Ok.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaunchPadInfoPopup : SimpleAnimatedPopup
{
    public delegate void LaunchPadInfoHandler(Result result);

    public enum Result
    {
        LaunchPadUpgradeButton,
        OkButton

    }
    [SerializeField] private LaunchPadTabController launchPadTab;

    private LaunchPadInfoHandler launchPadInfoHandler;

    private void SetResult(Result result)
    {
        if (launchPadInfoHandler != null)
        {
            launchPadInfoHandler(result);
        }
    }

    public void InitilizeLaunchPad(double levelCost, float fillerBarAmount, int mineBonusCoin, int baseAmount, int upgradeAmount,
        double rocketCapacity, double rocketCapacityUpgrade, double totalTransport, double totalTransportUpgrade, double rocketLoadPerSec, 
        double rocketLoadPerSecUpgrade, double rocketSpeed, double rocketSpeedUpgrade, bool affordToupgrade, bool isMaxLevel,
        LaunchPadInfoHandler launchPadInfoHandler)
    {

        // The arguments go to the tab in the same order. affordToupgrade and isMaxLevel decide
        // whether the upgrade button is usable and which panel shows.
        this.launchPadTab.Initialize(levelCost, fillerBarAmount, mineBonusCoin, baseAmount, upgradeAmount, rocketCapacity,
            rocketCapacityUpgrade, totalTransport, totalTransportUpgrade, rocketLoadPerSec, rocketLoadPerSecUpgrade, 
            rocketSpeed, rocketSpeedUpgrade, affordToupgrade, isMaxLevel);
        // A null handler keeps the one from an earlier call.
        if (launchPadInfoHandler != null)
        {
            this.launchPadInfoHandler = launchPadInfoHandler;
        }

    }

    private void SetLaunchPadTabHandler(LaunchPadTabController.LaunchPadTabHandler launchPadTabHandler)
    {
        this.launchPadTab.SetLaunchPadTabHandler(launchPadTabHandler);
    }

    private void ListenToLaunchPadTab()
    {

        // This subscription is made in Awake, before Initialize. A tab result that arrives before
        // a handler is set is dropped by SetResult.
        this.SetLaunchPadTabHandler(result =>
        {
            switch (result)
            {
                case LaunchPadTabController.Result.Ok:
                    OnOkButtonClicked();
                    break;

                case LaunchPadTabController.Result.Upgrade:
                    OnLaunchPadUpgradeButtonClicked();
                    break;
            }
        });
    }

    private void OnLaunchPadUpgradeButtonClicked()
    {
        SetResult(Result.LaunchPadUpgradeButton);
    }

    private void OnOkButtonClicked()
    {
        SetResult(Result.OkButton);
        // The result is reported before Hide, so the handler runs while the popup is still shown.
        Hide();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            OnOkButtonClicked();
    }

    private void Awake()
    {
        this.ListenToLaunchPadTab();
    }
}
