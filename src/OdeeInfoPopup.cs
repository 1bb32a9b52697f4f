/*
 * A minimal popup that forwards its two buttons to a handler set through Initilize. The upgrade
 * button reports UpgradeButton and leaves the popup open, while OK reports OkButton and then hides
 * it. Listeners are added once in Awake, so Initilize only swaps the handler.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class OdeeInfoPopup : SimpleAnimatedPopup
{
    public delegate void OdeeInfoHandler(Result result);
    
    public enum Result
    {
        UpgradeButton,
        OkButton
    }

    [SerializeField]
    private Text odeeIndexText;
    [SerializeField]
    private Text odeeLeveText;
    [SerializeField]
    private Text odeeCoinUpgradeText;
    [SerializeField]
    private Text odeeLevelUpgradeCostText;
    [SerializeField]
    private Text odeeLevelUpgradeCostSuffixText;
    [SerializeField]
    private Button upgradeButton;
    [SerializeField]
    private Text loadMaxText;
    [SerializeField]
    private Text loadMaxUpgradeText;
    [SerializeField]
    private Text loadingSpeedText;
    [SerializeField]
    private Text loadingSpeedUpgradeText;
    [SerializeField]
    private Text odeeSpeedText;
    [SerializeField]
    private Text odeeSpeedUpgradeText;
    
    [SerializeField]
    private Button okButton;

    private OdeeInfoHandler odeeInfoHandler;
    
    /// <summary>
    /// The null check lets the buttons be pressed before Initilize without failing.
    /// </summary>
    private void SetResult(Result result)
    {
        if (odeeInfoHandler != null)
            odeeInfoHandler(result);
    }
    
    /// <summary>
    /// Assigns unconditionally, so passing null clears the previous handler, and later presses then
    /// report nothing.
    /// </summary>
    public void Initilize(OdeeInfoHandler odeeInfoHandler)
    {
        this.odeeInfoHandler = odeeInfoHandler;
    }
    
    private void OnUpgradeButtonClicked()
    {
        SetResult(Result.UpgradeButton);
    }
    
    private void OnOkButtonClicked()
    {
        SetResult(Result.OkButton);
        Hide();
    }

    private void Awake()
    {
        upgradeButton.onClick.AddListener(OnUpgradeButtonClicked);
        okButton.onClick.AddListener(OnOkButtonClicked);
    }
}
