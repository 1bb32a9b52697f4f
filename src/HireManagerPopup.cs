/*
 * Shows one manager for a mine shaft: its effect, an image for its type, a localized title and its
 * cost. The caller's handler receives a Buy1, Buy2, Buy3 or Cancel result. Buying is allowed only
 * when the caller says the manager is affordable. Otherwise an alert is shown, and its OK reports
 * Cancel and closes this popup. After a purchase, the static MineIsAutomatedEvent is raised if the
 * tutorial is at its gold-button step and the shaft index is 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DiggerJConstants;
using DG.Tweening;

public class HireManagerPopup : SimpleAnimatedPopup
{
    public delegate void ManagerDelegate();
    public static event ManagerDelegate MineIsAutomatedEvent;

    public delegate void Managerhandler(Result result);

    public enum Result
    {
        Buy1,
        Buy2,
        Buy3,
        Cancel
    }

    [SerializeField] private Image drillSpeedImage;
    [SerializeField] private Image movementpeedImage;
    [SerializeField] private Image upgradeCostImage;
    [SerializeField] private Text mineIndexText;
    [SerializeField] private Text descriptionText;
    [SerializeField] private Text watchVideoText;
    [SerializeField] private Text managerCostText1;
    [SerializeField] private Text managerCostSuffixText1;
    [SerializeField] private Text effectText1;
    [SerializeField] private Button buyButton1;
    [SerializeField] private Button cancelButton;

    private Managerhandler managerHandler;

    private bool managerHired;
    private bool affordToBuy;
    private int shaftIndex;
    private bool watchedVideo;
    private int bossIndexToswap;
    private Business.ManagerType managerType;

    /// <summary>
    /// A null managerHandler keeps the handler from an earlier call, so results still go to it.
    /// </summary>
    public void Initialize(Business.Manager manager, int shaftIndex, double managerCost, bool managerHired, bool affordToBuy, Business.ManagerType type, Managerhandler managerHandler)
    {
        // The stored type later decides which Buy result a click reports.
        this.managerType = manager.Type;

        this.managerHired = managerHired;
        this.affordToBuy = affordToBuy;
        this.shaftIndex = shaftIndex;
        if (managerHandler != null)
        {
            this.managerHandler = managerHandler;
        }

        SetImage(manager.Type);

        string amountSuffix = "x";
        string signPrefix = string.Empty;


        // For example, an UpgradeCostBoost with Amount 10 reads "-10%", while another type with
        // Amount 2 reads "2x".
        if (manager.Type == Business.ManagerType.UpgradeCostBoost)   // - 10%
        {
            signPrefix = "-";
            amountSuffix = "%";
        }

        this.effectText1.text = signPrefix + manager.Amount + amountSuffix;

        // A hired manager hides the buy button, so only Cancel or Escape can close the popup.
        buyButton1.gameObject.SetActive(!managerHired);
        this.buyButton1.interactable = true;

        Font font = null;
        // Both lookups write font, so the label takes the font returned for "boss".
        mineIndexText.text = Facade.I.Localization.GetWord("mine", ref font) + " #" + (shaftIndex + 1) + " " + Facade.I.Localization.GetWord("boss", ref font);
        mineIndexText.font = font;
        // When managerHired is true, this description is immediately replaced by the swap title.
        Utilities.SetLocalizedText(this.descriptionText, "hire-manager-popup-description");
        this.watchVideoText.gameObject.SetActive(managerHired);

        if(managerHired)
        {
            Utilities.SetLocalizedText(this.descriptionText, "swap-bosses-title");
        }
        

        // The cost is split into its number part and a localized suffix part, both formatted with
        // the 1000 threshold.
        this.managerCostText1.text = NumberUtils.GetNumberString(managerCost, false, true, 1000d);
        Utilities.SetLocalizedText(this.managerCostSuffixText1, NumberUtils.GetNumberString(managerCost, true, false, 1000d));

    }

    private void SetImage(Business.ManagerType type)
    {
        // All three images are hidden first, so a known type shows exactly one and any other type
        // shows none.
        drillSpeedImage.gameObject.SetActive(false);
        movementpeedImage.gameObject.SetActive(false);
        upgradeCostImage.gameObject.SetActive(false);
        switch (type)
        {
            case Business.ManagerType.DrillingSpeedBoost:
                drillSpeedImage.gameObject.SetActive(true); 
                break;
            case Business.ManagerType.MovementSpeedBoost: 
                movementpeedImage.gameObject.SetActive(true); 
                break;
            case Business.ManagerType.UpgradeCostBoost: 
                upgradeCostImage.gameObject.SetActive(true); 
                break;
        }
    }

    private void SetResult(Result result)
    {
        // Without a handler, the result is dropped and nothing else happens.
        if (managerHandler != null)
        {
            managerHandler(result);
        }
    }

    /// <summary>
    /// The bossIndex passed by the button is overwritten by the manager type; an unknown type keeps
    /// bossIndex 1 and reports Buy1.
    /// </summary>
    private void OnBuyButtonClicked(int bossIndex)
    {
        switch (this.managerType)
        {
            case Business.ManagerType.DrillingSpeedBoost: bossIndex = 1; break;
            case Business.ManagerType.MovementSpeedBoost: bossIndex = 2; break;
            case Business.ManagerType.UpgradeCostBoost: bossIndex = 3; break;
        }
      
        // When affordable, the result is reported, the popup is hidden, and then the tutorial
        // check runs. Otherwise this popup stays open behind the alert until the alert's button is
        // clicked.
        if (affordToBuy)
        {

            BuyBossByIndex(bossIndex);
            Hide();
            ShowStoreTutorial();
        }
        else
        {
            Facade.I.Popups.ShowAlertPopup("cant-afford-a-boss", result =>
            {
                SetResult(Result.Cancel);
                Hide();
            }, "OK");

        }
    }

    private void BuyBossByIndex(int index)
    {

        // An index outside 1 to 3 reports nothing.
        if (index == 1) { SetResult(Result.Buy1); }
        else if (index == 2) { SetResult(Result.Buy2); }
        else if (index == 3) { SetResult(Result.Buy3); }
    }

    private void OnCancelButtonClicked()
    {
        SetResult(Result.Cancel);
        Hide();
    }

    private void ShowStoreTutorial()
    {
        // shaftIndex 1 is the shaft labelled "#2", since the title shows shaftIndex + 1.
        if (GameController.Instance.gameState.arrowTutorial == TutorialController.Arrowtutorial.ArrowOnGoldButton && shaftIndex == 1)
        {
            if (HireManagerPopup.MineIsAutomatedEvent != null)
                HireManagerPopup.MineIsAutomatedEvent();
        }
    }

    private void Update()
    {
        // Escape reports Cancel and hides the popup, the same as the cancel button.
        if (Input.GetKeyDown(KeyCode.Escape))
            OnCancelButtonClicked();
    }


    private void Awake()
    {
        // The button always passes 1, and OnBuyButtonClicked replaces it based on the manager
        // type.
        this.buyButton1.onClick.AddListener(() => OnBuyButtonClicked(1));
        this.cancelButton.onClick.AddListener(OnCancelButtonClicked);
    }
}
