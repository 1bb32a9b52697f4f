using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Planet blow-up (prestige) list: one PlanetBlowUpItem per planet. Opening one planet collapses
/// the others; a locked planet leads to the galaxy map.
/// </summary>
public class BlowUpPopup : SimpleAnimatedPopup
{
    /// <summary>
    /// result is the planet to blow up, or -1 to open the galaxy map.
    /// </summary>
    public delegate void BlowUpHandler(int result);

    [SerializeField]
    private PlanetBlowUpItem itemTemplate;
    [SerializeField]
    private Transform container;
    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private Text blowUpCostText;
    [SerializeField]
    private Text incomeMultiplierText;

    private BlowUpHandler handler;
    private List<PlanetBlowUpItem> items = new List<PlanetBlowUpItem>();
    private bool[] affordToBlowUp;
    private bool[] blowedUpMax;

    public void Initialize(PlanetInfo.PlanetState[] planetStates, Sprite[] planetSprites, string[] planetNames, double[] idleCashAmounts, double[] blowUpCosts,
        int[] incomeMultipliersBefore, int[] incomeMultipliersAfter, bool[] affordToBlowUp, bool[] blowedUpMax, BlowUpHandler handler)
    {
        this.handler = handler;

        this.affordToBlowUp = affordToBlowUp;
        this.blowedUpMax = blowedUpMax;

        for (int i = 0; i < planetStates.Length; i++)
        {
            PlanetBlowUpItem item = Instantiate(itemTemplate, container);
            item.gameObject.name = "PlanetBlowUpItem" + i;
            item.gameObject.SetActive(true);
            item.Initialize(i, planetStates[i], planetSprites[i], planetNames[i], idleCashAmounts[i], blowUpCosts[i],
                incomeMultipliersBefore[i], incomeMultipliersAfter[i], affordToBlowUp[i], blowedUpMax[i]);
            item.SetHandler(OnBlowUpItemClicked);
            // Starts collapsed: the item ignores planet clicks while its content is open.
            item.DisableItemContent();
            items.Add(item);
        }
    }

    private void SetResult(int result)
    {
        // Hides before reporting: -1 opens the galaxy map, which then waits in the queue instead
        // of this popup being hidden twice.
        Hide();

        if (handler != null)
        {
            handler(result);
        }
    }

    private void OnBlowUpItemClicked(int planetId)
    {
        // The item shows its button whatever the cash, so the planet's affordability decides here.
        if (!affordToBlowUp[planetId] || blowedUpMax[planetId])
            return;

        SetResult(planetId);
    }

    private void OnPlanetClicked(int planetId)
    {
        // A locked planet reports -1: it has to be conquered on the galaxy map first.
        if (planetId < 0)
        {
            SetResult(-1);
            return;
        }

        foreach (PlanetBlowUpItem item in items)
        {
            if (item.PlanetId != planetId)
                item.DisableItemContent();
        }

        // The picked planet's cost, none at its top multiplier, and its multiplier before and after.
        PlanetBlowUpItem picked = items[planetId];
        blowUpCostText.text = string.Empty;
        if (!picked.BlowedUpMax)
        {
            DiggerJConstants.Utilities.SetLocalizedTextWithString(blowUpCostText, NumberUtils.GetNumberString(picked.BlowUpCost, true, false, 1e6),
                NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(picked.BlowUpCost, false, true, 1e6)) + " ", true);
        }
        incomeMultiplierText.text = picked.IncomeMultiplierBefore + "x → " + picked.IncomeMultiplierAfter + "x";
    }

    private void OnCloseButtonClicked()
    {
        Hide();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            OnCloseButtonClicked();
    }

    private void Awake()
    {
        itemTemplate.gameObject.SetActive(false);
        closeButton.onClick.AddListener(OnCloseButtonClicked);
    }

    private void OnEnable()
    {
        PlanetBlowUpItem.OnPlanetClickedEvent += OnPlanetClicked;
    }

    private void OnDisable()
    {
        PlanetBlowUpItem.OnPlanetClickedEvent -= OnPlanetClicked;
    }
}
