using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boss-swap list: one row for every mine that has a manager. Choosing another mine reports that
/// mine's id, and the handler swaps the two managers.
/// </summary>
public class SwitchManagerPopup : SimpleAnimatedPopup
{
    public delegate void ManagerHandler(int otherMineId);

    [SerializeField]
    private SwapBossItem itemTemplate;
    [SerializeField]
    private Transform container;
    [SerializeField]
    private Button closeButton;

    private ManagerHandler managerHandler;
    private List<SwapBossItem> items = new List<SwapBossItem>();

    /// <summary>
    /// Rebuilds the rows on every call; a null handler keeps the one given before.
    /// </summary>
    public void Initialize(int mineId, Business[] businesses, ManagerHandler managerHandler)
    {
        if (managerHandler != null)
        {
            this.managerHandler = managerHandler;
        }

        ClearItems();

        for (int i = 0; i < businesses.Length; i++)
        {
            // Only mines with a hired manager take part in a swap.
            if (!businesses[i].automatic)
                continue;

            SwapBossItem item = Instantiate(itemTemplate, container);
            item.gameObject.name = "SwapBossItem" + i;
            item.gameObject.SetActive(true);
            item.Initialize(businesses[i], i == mineId);
            item.SetHandler(OnSwapItemClicked);
            items.Add(item);
        }
    }

    private void ClearItems()
    {
        foreach (SwapBossItem item in items)
        {
            Destroy(item.gameObject);
        }
        items.Clear();
    }

    private void OnSwapItemClicked(int otherMineId)
    {
        // Hides before reporting: if the handler opens another popup, that one waits in the queue
        // instead of this popup being hidden twice.
        Hide();

        if (managerHandler != null)
        {
            managerHandler(otherMineId);
        }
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
        // The template only serves for cloning; the rows are its active copies.
        itemTemplate.gameObject.SetActive(false);
        closeButton.onClick.AddListener(OnCloseButtonClicked);
    }
}
