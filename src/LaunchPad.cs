using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the scene object "LaunchPad". The carrier unloads here: its load is added to the
/// pad's profit in the game state, and the profit panel above the pad shows that amount.
/// </summary>
public class LaunchPad : MonoBehaviour
{
    [SerializeField] GameObject launchPadProfitPanel;
    [SerializeField] Text launchPadProfitLabel;

    /// <summary>
    /// Adds to gameState.launchPadData.launchPadProfit, which BusinessUI reads right after this
    /// call to decide whether the panel shows.
    /// </summary>
    public void IncreaseLaunchPadProfit(double amount)
    {
        Singleton<GameController>.Instance.gameState.launchPadData.launchPadProfit += amount;
    }

    /// <summary>
    /// Shows or hides the profit panel; the label is refreshed from the pad profit either way.
    /// </summary>
    public void EnableLaunchPadProfitPanel(bool enable)
    {
        double profit = Singleton<GameController>.Instance.gameState.launchPadData.launchPadProfit;
        launchPadProfitLabel.text = NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(profit, false, false, 1000000));
        launchPadProfitPanel.SetActive(enable);
    }
}
