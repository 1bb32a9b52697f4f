/*
 * A row in a boss-swap list. Initialize shows one mine's manager icon, its value and its mine
 * number. For the current mine it hides the swap button and shows a highlight instead. Clicking
 * swap disables the button and passes the mine id to the delegate set through SetHandler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DiggerJConstants;

public class SwapBossItem : MonoBehaviour
{
    [SerializeField]
    private Image drillSpeedImage;
    [SerializeField]
    private Image movementSpeedImage;
    [SerializeField]
    private Image upgradeCostImage;
    [SerializeField]
    private Image highlightImage;
    [SerializeField]
    private Text bossTypeText;
    [SerializeField]
    private Text bossValueText;
    [SerializeField]
    private Text mineIdText;
    [SerializeField]
    private Button swapButton;

    private int mineId;
    private SwapBossItemDelegate swapDelegate;

    public void SetHandler(SwapBossItemDelegate swapDelegate)
    {
        this.swapDelegate = swapDelegate;
    }

    public void Initialize(Business business,bool currentMine)
    {
        swapButton.gameObject.SetActive(!currentMine);
        highlightImage.gameObject.SetActive(currentMine);
        // business.id must be an integer string; int.Parse throws otherwise.
        mineId = int.Parse(business.id); 
        SetBossImage(business.manager.Type);
        string signPrefix = String.Empty;
        // Upgrade-cost bosses show a reduction, so an amount of 20 displays "-20%". Other types
        // with amount 2 display "2x".
        string amountSuffix = "x";
        if (business.manager.Type == Business.ManagerType.UpgradeCostBoost)
        {
            signPrefix = "-";
            amountSuffix = "%";
        }
        bossValueText.text = signPrefix + business.manager.Amount + amountSuffix;
        
        // The shown number is one-based: id 0 displays "#1".
        Utilities.SetLocalizedTextWithString(mineIdText, "mine", " #" + (int.Parse(business.id) + 1));
    }

    private void SetResult(int result)
    {
        if (this.swapDelegate != null)
        {
            this.swapDelegate(result);
        }
    }

    private void SetBossImage(Business.ManagerType type)
    {
        // All icons are hidden first so only one stays visible. A type not in the switch leaves
        // every icon hidden and bossTypeText unchanged.
        DisableImages();
        switch(type)
        {
            case Business.ManagerType.DrillingSpeedBoost:
            Utilities.SetLocalizedTextWithString(bossTypeText, "drilling-speed", ": ");
            drillSpeedImage.gameObject.SetActive(true);
            break;
            case Business.ManagerType.MovementSpeedBoost:
            Utilities.SetLocalizedTextWithString(bossTypeText, "movement-speed", ": ");
            movementSpeedImage.gameObject.SetActive(true);
            break;
            case Business.ManagerType.UpgradeCostBoost:
            Utilities.SetLocalizedTextWithString(bossTypeText, "upgrade-cost", ": ");
            upgradeCostImage.gameObject.SetActive(true);
            break;
        }
    }

    private void DisableImages()
    {
        drillSpeedImage.gameObject.SetActive(false);
        movementSpeedImage.gameObject.SetActive(false);
        upgradeCostImage.gameObject.SetActive(false);
    }

    private void OnSwapButtonClicked()
    {
        // A non-interactable button ignores clicks, so this row reports its id once.
        swapButton.interactable = false;
        SetResult(mineId);
    }

    private void Awake()
    {
        swapButton.onClick.AddListener(OnSwapButtonClicked);
    }

    public delegate void SwapBossItemDelegate(int id);
}
